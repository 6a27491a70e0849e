/*
 * Builds a quad game object 100 units square with a mesh filter, renderer and box collider. The
 * image field is not read by the quad-building code.
 */
using UnityEngine;

[System.Serializable]
public class AMImageCard : MonoBehaviour {

    public ImageObject image;

    public AMImageCard()
    {
    }
    
    public void Main() { }

    public virtual GameObject generateSprite()
    {
    	GameObject obj = new GameObject( "Image Sprite" );
		
    	Vector3 [] verts = new Vector3[4] ;
		Vector2[] uvs = new Vector2[4];
		int [] tri = new int[6];
		
    	// Corners run counter-clockwise from the origin in the x-y plane at z 0. Each UV matches
    	// its corner, so an assigned texture fills the quad exactly once.
    	verts[0] = new Vector3(0,0,0);
		verts[1] = new Vector3( 100,0,0);
		verts[2] = new Vector3(100,100,0);
		verts[3] = new Vector3(0,100,0);
		uvs[0] = new Vector2( 0, 0);
		uvs[1] = new Vector2(1,0);
		uvs[2] = new Vector2( 1,1);
		uvs[3] = new Vector2(0,1);
		// Six indices form two triangles, 0-1-2 and 0-2-3, that share the diagonal 0-2 and cover
		// the whole quad.
		int count = 0;
		tri[count++]=0;
		tri[count++]=1;
		tri[count++]=2;
		tri[count++]=0;
		tri[count++]=2;
		tri[count++]=3;
		
		MeshFilter filter = obj.AddComponent(typeof(MeshFilter)) as MeshFilter;
		
		Mesh mesh = filter.sharedMesh = new Mesh();
		// Vertices are set before triangles because Unity checks triangle indices against the
		// current vertex array.
		mesh.vertices = verts;
		mesh.uv = uvs;
		mesh.triangles = tri;
		
		obj.AddComponent(typeof(MeshRenderer));
		    
		mesh.RecalculateNormals();
         
		// Added after the mesh is filled, so the collider can size itself to the 100 by 100 mesh
		// bounds.
		obj.AddComponent(typeof(BoxCollider));
        
		return obj;
    }

    
}
