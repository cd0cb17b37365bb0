using UnityEngine;

// <summary>
// This class is used to move obstacles that have been created in batch mode to a select position.
// </summary>
[ExecuteInEditMode()]
public class MoveObstacles : MonoBehaviour {
    public Vector3 Offset;
    private Vector3 Position;
    public bool UpdateOffset = true;

    private void Update() {
        // Runs once per toggle, in the editor as well. Child i goes to parent position plus (i+1)
        // times Offset; with Offset (0,0,2), the first child is at +2 and the second at +4.
        if (UpdateOffset) {
            Position = this.transform.position;
            for (int i = 0; i < this.transform.childCount; i++) {
                Position += Offset;
                this.transform.GetChild(i).transform.position = Position;
            }
            UpdateOffset = false;
        }
    }
}
