/*
 * Counts mesh vertices of objects on layer 0 and writes a total and an in-view count into a
 * CustomText child. A count runs when Space is pressed, or on a left click whose ray, cast from
 * entry 2 of Camera.allCameras, hits this object's collider.
 */
using UnityEngine;

public class CalculateVerticiesOnClick : MonoBehaviour
{
    const int InitialVerticiesCount = 0;
    public Camera cCamera;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            CheckRayCast(2);
        }
        if (Input.GetKeyDown(KeyCode.Space))
        {
            CalculateVerticies();
        }
    }

    void CheckRayCast(int cameraID)
    {
        var ray = Camera.allCameras[cameraID].ScreenPointToRay(Input.mousePosition);
        Debug.DrawRay(ray.origin, ray.direction);
        RaycastHit[] hits = Physics.RaycastAll(ray);
        foreach (var hit in hits)
        {
            if (hit.collider == GetComponent<Collider>())
            {
                CalculateVerticies();
            }
        }
    }

    void CalculateVerticies()
    {
        var objects = FindObjectsOfType<GameObject>();
        int totalVerticies = InitialVerticiesCount;
        int visibleVerticies = InitialVerticiesCount;
        foreach (var o in objects)
        {
            // Only the default layer (0) is counted. Objects without a MeshFilter add nothing,
            // because the count methods return 0 for a null filter.
            if (o.layer != 0)
            {
                continue;
            }
            var filter = o.GetComponent<MeshFilter>();
            totalVerticies += GetVerticiesCount(filter);
            visibleVerticies += GetVisibleVerticiesCount(filter);
        }

        var content = GetComponentInChildren<CustomText>();
        content.Content = "Total: " + totalVerticies+ "Visible: "+visibleVerticies;
    }

    int GetVisibleVerticiesCount(MeshFilter filter)
    {
        if (filter == null)
        {
            return 0;
        }
        var verticiesCount = InitialVerticiesCount;
        var mesh = filter.mesh;
        foreach(var vertex in mesh.vertices)
        {
            // The vertex is offset from the transform's position only, with no rotation or scale
            // applied. It counts as visible when its viewport x and y both lie in 0 to 1; depth
            // (z) is not checked.
            var viewportPoint = cCamera.WorldToViewportPoint(filter.transform.position + vertex);
            if (viewportPoint.x > 1 || viewportPoint.x < 0 || viewportPoint.y > 1 || viewportPoint.y < 0)
            {
                continue;
            }
            else
            {
                verticiesCount += 1;
            }
        }

        return verticiesCount;
    }

    int GetVerticiesCount(MeshFilter filter)
    {
        if(filter == null)
        {
            return 0;
        }
        var meshCopy = filter.mesh;
        return meshCopy.vertices.Length;
    }
}
