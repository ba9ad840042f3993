/*
 * Draws the bones under rootNode as editor gizmos while the object is selected: a green cube at
 * the root, and for other nodes a yellow line to the parent plus a cube of side size.
 */
using UnityEngine;

public class ViewSkeleton : MonoBehaviour {

	public Transform rootNode;
	public Transform[] childNodes;
	public float size = 1f;

	void OnDrawGizmosSelected() {
		if (rootNode != null) {

			foreach (Transform node in childNodes) {

				if (node == rootNode) {
					Gizmos.color = Color.green;
					Gizmos.DrawCube (node.position, new Vector3(1.5f, 1.5f, 1.5f));
				}
				else {
					Gizmos.color = Color.yellow;
					Gizmos.DrawLine (node.position, node.parent.position);
					Gizmos.DrawCube (node.position, new Vector3(size, size, size));
				}

			}



		}
	}

	public void PopulateChildren() {
		// GetComponentsInChildren includes rootNode itself, which is how the green root cube gets
		// drawn.
		childNodes = rootNode.GetComponentsInChildren<Transform>();
	}

}
