using UnityEngine;

public class MeshSalvezza : MonoBehaviour
{
		public Material mat1;
		public GameObject myReference;

		public GameObject go;
		Mesh m;
		/// <summary>
		/// All three vertices sit at the origin, so the triangle has zero area and draws nothing.
		/// </summary>
		Vector3[] zeroVerts = {
		new Vector3(0f,0f,0f),
		new Vector3(0f,0f,0f),
		new Vector3(0f,0f,0f)
	};
		int[] triArry = { 0, 1, 2 };
	
		Material lineMat;
	
	
		void Start()
		{
				m = new Mesh ();
				m.vertices = zeroVerts;
				m.triangles = triArry;

				go = new GameObject("Inivisible Triangle");
				go.AddComponent ("MeshFilter");
				go.AddComponent ("MeshRenderer");
				MeshFilter mf = go.GetComponent<MeshFilter>();    
				mf.mesh = m;
				MeshRenderer mr = go.GetComponent <MeshRenderer>();
				// Bounds is a struct handed back by copy: the copy is enlarged and given to the mesh,
				// whose bounds the renderer's follow.
				Bounds big = mr.bounds;
				big.SetMinMax( new Vector3(-10000f,-10000f,-10000f), new Vector3(10000f,10000f,10000f));
				m.bounds = big;

				// When a reference object is set, its renderer's material replaces the inspector
				// material.
				if(myReference){
						mat1 = myReference.renderer.material;
				}

				mr.material = mat1;
				
				go.isStatic = true;
		}
}
