/*
 * Keeps a flat shadow under the plane: each frame it copies the plane's x and z at a fixed height,
 * matches its yaw, and shrinks its width by the cosine of the roll and its length by the cosine of
 * the pitch.
 */
using UnityEngine;

public class ShadowControl : MonoBehaviour
{
	public Transform trPlane;

	private float height;

	// Use this for initialization
	private void Start ()
	{
		height = 5.38f;
	}
	
	// Update is called once per frame
	private void Update ()
	{
		Vector3 tempPos = trPlane.position;
		tempPos.y = height;
		this.transform.position = tempPos;
		this.transform.eulerAngles = new Vector3(0.0f, trPlane.eulerAngles.y, 0.0f);
		// Example: a 60° bank halves the shadow's x scale.
		this.transform.localScale = new Vector3(
			Mathf.Cos(trPlane.eulerAngles.z * Mathf.Deg2Rad),
			1.0f,
			Mathf.Cos(trPlane.eulerAngles.x * Mathf.Deg2Rad));
	}
}
