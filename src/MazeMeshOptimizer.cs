/*
 * Merges child meshes that share this object's material into one mesh shown by this object's
 * renderer, and hides the originals. ShowCellsMesh and HideCellsMesh swap between the per-cell
 * renderers and the merged one, using the same material-and-mesh filter. AutoWeld separately
 * merges nearby vertices of a mesh in place, using spatial buckets.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class MazeMeshOptimizer : MonoBehaviour
{
    private void Start()
    {
    }

    public void CombineMesh(float delay)
    {
        // GetComponentsInChildren includes this object's own filter. If it already holds a mesh,
        // that mesh is merged too and its renderer is switched back on after the loop.
        MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();

        // Sized for every filter, but only matching entries are filled. They are gathered in the
        // list, which becomes the final array.
        CombineInstance[] combine = new CombineInstance[meshFilters.Length];

        List<CombineInstance> combineList = new List<CombineInstance>();

        Material baseMaterial = GetComponent<MeshRenderer>().sharedMaterial;
        for (int i = 0; i < meshFilters.Length; i++) {
            if (baseMaterial == meshFilters[i].GetComponent<MeshRenderer>().sharedMaterial
                && meshFilters[i].sharedMesh != null) {
                combine[i].mesh = meshFilters[i].sharedMesh;
                // Child vertices are baked in world space through each child's local-to-world
                // matrix.
                combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
                combineList.Add(combine[i]);
                meshFilters[i].gameObject.GetComponent<MeshRenderer>().enabled = false;
            }
        }

        combine = combineList.ToArray();
        Mesh newmesh = new Mesh();
        newmesh.CombineMeshes(combine, true, true);
        newmesh.RecalculateNormals();

        GetComponent<MeshFilter>().sharedMesh = new Mesh();
        // mergeSubMeshes is true, so the result is one submesh drawn with the single shared
        // material.
        GetComponent<MeshFilter>().sharedMesh.CombineMeshes(combine, true);
        GetComponent<MeshRenderer>().enabled = true;

        // Marks this object for static batching, with itself as the root.
        StaticBatchingUtility.Combine(new GameObject[] {
                gameObject
            }, gameObject);

        transform.gameObject.SetActive(true);
    }

    public void ShowCellsMesh()
    {
        MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
        Material baseMaterial = GetComponent<MeshRenderer>().sharedMaterial;

        for (int i = 0; i < meshFilters.Length; i++) {
            if (baseMaterial == meshFilters[i].GetComponent<MeshRenderer>().sharedMaterial
                && meshFilters[i].sharedMesh != null) {
                meshFilters[i].gameObject.GetComponent<MeshRenderer>().enabled = true;
            }
        }
        // The loop also enables this object's own renderer, since its filter matches, so it is
        // turned off afterwards.
        GetComponent<MeshRenderer>().enabled = false;
    }

    public void HideCellsMesh()
    {
        MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
        Material baseMaterial = GetComponent<MeshRenderer>().sharedMaterial;

        for (int i = 0; i < meshFilters.Length; i++) {
            if (baseMaterial == meshFilters[i].GetComponent<MeshRenderer>().sharedMaterial
                && meshFilters[i].sharedMesh != null) {
                meshFilters[i].gameObject.GetComponent<MeshRenderer>().enabled = false;
            }
        }
        // The loop also disables this object's own renderer, so it is turned back on to show the
        // merged mesh.
        GetComponent<MeshRenderer>().enabled = true;
    }

    /**
     * Welds together vertices that are sufficiently close (squared distance below `threshold`)
     * and lie in the same cubic bucket of size `bucketStep`.
    */
    public static Mesh AutoWeld(Mesh mesh, float threshold, float bucketStep) {
        // Only positions and triangle indices carry over. Clear drops the other vertex attributes,
        // and normals are recomputed.
        Vector3[] oldVertices = mesh.vertices;
        Vector3[] newVertices = new Vector3[oldVertices.Length];
        int[] old2new = new int[oldVertices.Length];
        int newVerticesInsertIndex = 0;

        //Find AABB
        Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        // The minimum and maximum corners of the vertex bounding box fix the bucket grid origin
        // and size.
        Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
        for (int i = 0; i < oldVertices.Length; i++)
        {
            if (oldVertices[i].x < min.x) min.x = oldVertices[i].x;
            if (oldVertices[i].y < min.y) min.y = oldVertices[i].y;
            if (oldVertices[i].z < min.z) min.z = oldVertices[i].z;
            if (oldVertices[i].x > max.x) max.x = oldVertices[i].x;
            if (oldVertices[i].y > max.y) max.y = oldVertices[i].y;
            if (oldVertices[i].z > max.z) max.z = oldVertices[i].z;
        }

        //Make cubic buckets, each with dimensions "bucketStep"
        int bucketXCount = Mathf.FloorToInt((max.x - min.x) / bucketStep) + 1;
        int bucketYCount = Mathf.FloorToInt((max.y - min.y) / bucketStep) + 1;
        int bucketZCount = Mathf.FloorToInt((max.z - min.z) / bucketStep) + 1;
        List<int>[,,] buckets;
        buckets = new List<int>[bucketXCount, bucketYCount, bucketZCount];

        //Make new vertices
        for (int i = 0; i < oldVertices.Length; i++)
        {
            //Determine which bucket it is in
            int xx = Mathf.FloorToInt((oldVertices[i].x - min.x) / bucketStep);
            int yy = Mathf.FloorToInt((oldVertices[i].y - min.y) / bucketStep);
            int zz = Mathf.FloorToInt((oldVertices[i].z - min.z) / bucketStep);

            //Check if new vertex
            if (buckets[xx, yy, zz] == null) buckets[xx, yy, zz] = new List<int>();
            bool found = false;
            // Threshold is compared to squared distance, so 0.0001 welds points closer than 0.01.
            for (int j = 0; j < buckets[xx, yy, zz].Count; j++)
            {
                Vector3 to = newVertices[buckets[xx, yy, zz][j]] - oldVertices[i];
                if (Vector3.SqrMagnitude(to) < threshold)
                {
                    // The first match wins, and the old vertex maps onto the already kept position
                    // without averaging.
                    old2new[i] = buckets[xx, yy, zz][j];
                    found = true; //Skip to next old vertex if this one is already there
                    break;
                }
            }

            if (found) continue;

            //Insert new vertex
            newVertices[newVerticesInsertIndex] = oldVertices[i];
            buckets[xx, yy, zz].Add(newVerticesInsertIndex);
            old2new[i] = newVerticesInsertIndex;
            newVerticesInsertIndex++;
        }

        //Make new triangles
        int[] oldTris = mesh.triangles;
        int[] newTris = new int[oldTris.Length];
        for (int i = 0; i < oldTris.Length; i++)
        {
            // Indices are remapped to the kept vertices. A triangle whose corners weld keeps
            // repeated indices.
            newTris[i] = old2new[oldTris[i]];
        }

        //Make new mesh
        Vector3[] finalVertices = new Vector3[newVerticesInsertIndex];
        for (int i = 0; i < newVerticesInsertIndex; i++)
        {
            finalVertices[i] = newVertices[i];
        }

        // Clearing first drops the old triangles, which may point past the shorter vertex array,
        // before the new vertices are set.
        mesh.Clear();
        mesh.vertices = finalVertices;
        mesh.triangles = newTris;
        mesh.RecalculateNormals();

        // The same mesh object is returned, modified in place.
        return mesh;
    }
}
