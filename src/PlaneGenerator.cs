/*
 * Builds a double-sided rectangular grid mesh on a new GameObject. The overloads fill in defaults
 * of 10 by 10 with four bays each way, and all of them end in the seven-argument generate. The
 * axis field picks the plane: Y lays the grid flat in XZ, centred on the origin, while X and Z
 * stand it upright with rows rising from zero height.
 */
using UnityEngine;



[System.Serializable]
public class PlaneGenerator {
	
	public int bay_u = 4 , bay_v = 4;
	public float width , height;
	public string axis = "Y";	
	public virtual string toString(){
		return "PlaneGenerator";
	}	
	public virtual GameObject generate(){ 
		return generate("plane");
	}
	//+++++++++++++
	//	Couple of overloaded generate methods 
	//+++++++++++++
	public virtual GameObject generate(string name , float _w, float _h ){
			return generate ( name , _w , _h , 4, 4 , true , true );
		}
	public virtual GameObject generate(string name  ){
		return generate ( name , 10,10, 4, 4 , true , true );
	}
	public virtual GameObject generate(string name , float _width , float _height , int _bay_u , int _bay_v){
		
		return generate(name,_width,_height,_bay_u,_bay_v,true,true);
	}
	public virtual GameObject generate(string name , float _width , float _height , int _bay_u , int _bay_v ,bool visible,bool physical){
		GameObject node = new GameObject(name);
		// Each grid point is stored twice, once for each side. For 4 by 4 bays that is 2 * 5 * 5 =
		// 50 vertices.
		int vertsCount =2 * (_bay_u+1) * (_bay_v+1);
		int faceCount = 6 * vertsCount;
		Vector3[] verts = new Vector3[vertsCount];
		Vector2[] uvs = new Vector2[vertsCount];
		int[] faces = new int[faceCount];
		float u_step = _width / _bay_u;
		float v_step = _height / _bay_v;
		int v_rowSize = _bay_u +1;
		
		// Actual Meat and Potatoes
		int v_c = 0;
		int face_c = 0;
		int u;
		int v;
		float u_0;
		float v_0;
		float width_2 = _width / 2f;
		float height_2 = _height / 2f;
		
		
		for (v = 0; v <= _bay_v; v++) {
			v_0 = v * (1f/ (_bay_v));
			for (u = 0; u <= _bay_u; u++) {
				u_0 = u * (1f/ (_bay_u));
				if (axis == "X"){
					verts[v_c] = new Vector3(0,			//x fixed
											v * v_step , 	//which row?
											u * u_step - width_2);
				}else if (axis == "Z"){
					verts[v_c] = new Vector3(u * u_step - width_2,
											v * v_step , 	//which row?
											0);			//z fixed
				}else{  // Y axis is Default
					verts[v_c] = new Vector3(u * u_step - width_2,
											0,
											v * v_step - height_2);		//y fixed
				}
				// UVs run from 0 to 1 across the grid, so u = 2 of 4 bays gives 0.5.
				uvs[v_c] = new Vector2(u_0,v_0);
				v_c += 1;				
			}
		}
		
		// The second copy lists the same points in reverse order. With 50 vertices, index 25 is
		// grid point (4,4), at the same spot as index 24.
		for (v = _bay_v; v >= 0; v--) {
			v_0 = v * (1f/ (_bay_v));
			for (u = _bay_u; u >= 0; u--) {
				u_0 = u * (1f/ (_bay_u));
				if (axis == "X"){
					verts[v_c] = new Vector3(0,			//x fixed
											v * v_step , 	//which row?
											u * u_step - width_2);
				}else if (axis == "Z"){
					verts[v_c] = new Vector3(u * u_step - width_2,
											v * v_step , 	//which row?
											0);			//z fixed
				}else{ // Y is the default
					verts[v_c] = new Vector3(u * u_step - width_2,
										0,
										 v * v_step - height_2);		//y fixed
				}
				uvs[v_c] = new Vector2(u_0,v_0);
				v_c += 1;				
			}
		}
				
		int a;
		int b;
		int c;
		int d;
		float ih; 	//Index Halfway
		for ( v = 0; v < _bay_v; v++){
			for ( u = 0; u < _bay_u; u++){
				a = u + (v    ) * v_rowSize;
				b = u + (v + 1) * v_rowSize;
				c = u + 1 + (v    ) * v_rowSize;
				d = u + 1 + (v + 1) * v_rowSize;
				
				// Front side, worked for u = 0, v = 0 on a 4 by 4 grid: a = 0, b = 5, c = 1, d =
				// 6, giving triangles (0,6,1) and (0,5,6).
				faces[face_c++] = a;
				faces[face_c++] = d ;
				faces[face_c++] = c;
				
				faces[face_c++] = a;
				faces[face_c++] = b;
				faces[face_c++] = d;
				
				
				ih = vertsCount/2f;
				// The back side reuses this index pattern, shifted into the reversed copy and
				// wound the opposite way. Every bay therefore also gets triangles facing the other
				// direction.
				faces[face_c++] = (int)(a+ih);
				faces[face_c++] = (int)(c+ih);
				faces[face_c++] = (int)(d+ih);
				
				faces[face_c++] = (int)(a+ih);
				faces[face_c++] = (int)(d+ih);
				faces[face_c++] = (int)(b+ih);
				
			}
		}
				
		
		MeshFilter mf = node.AddComponent(typeof(MeshFilter)) as MeshFilter;
		Mesh mesh = new Mesh();
		
		mf.sharedMesh = mesh;
		
		mesh.vertices = verts;
		mesh.uv = uvs;
		mesh.triangles = faces;
		// When visible is false the node holds the mesh but has no MeshRenderer, so nothing draws
		// it.
		if (visible)
			node.AddComponent(typeof(MeshRenderer));
		mesh.RecalculateNormals();
		return node;
	}
	
		
}
