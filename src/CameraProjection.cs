/*
 * Declares serializable enums for camera projections, drag targets, panorama detail levels and
 * editing tools, each with explicit stored numbers.
 */
using UnityEngine;

[System.Serializable]
public enum CameraProjection {
	Persp = 0, Plan = 1, Lateral = 2, Transverse = 3, Axonometric = 4
		}

[System.Serializable]
public enum Dragging {
	None = 0, View = 1, CameraTarget = 2
		}

[System.Serializable]
public enum PanoSize {
	Icon = 0, Normal = 1, Detail = 2
		}

[System.Serializable]
public enum UIMode {
	SelectTool = 0, TranslateTool = 1, RotateTool = 2, ScaleTool = 3, Cubes = 4
		}
