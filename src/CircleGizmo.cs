/*
 * Draws a circle outline as an editor gizmo in the local XY plane of an assigned transform,
 * joining points spaced by an angular step and then closing the loop.
 */
using UnityEngine;

public class CircleGizmo : MonoBehaviour
{

	public Transform m_Transform;
	public float m_Radius;
	public float m_Theta;
	public Color m_Color = Color.yellow;

	public void Init(Transform transform,float radius=1f,float smoothFactor=0.1f)
	{
		m_Transform=transform;
		m_Radius=radius;
		m_Theta=smoothFactor;
	}
	public void Init(Transform transform,Color color,float radius=1f,float smoothFactor=0.1f)
	{
		m_Color=color;
		Init(transform,radius,smoothFactor);
	}

	void OnDrawGizmos ()
	{

		if (m_Transform == null)
		{
			return;
		}

		// Clamping keeps the angle step positive, so the loop below always ends.
		if (m_Theta < 0.0001f)
		{
			m_Theta = 0.0001f;
		}

		Matrix4x4 old = Gizmos.matrix;
		// Drawing in local space makes the circle follow the transform's position, rotation and
		// scale.
		Gizmos.matrix = m_Transform.localToWorldMatrix;
		Color c = Gizmos.color;
		Gizmos.color = m_Color;
		Vector3 beginPoint = Vector3.zero;
		Vector3 firstPoint = Vector3.zero;
		// With step 0.1 the last point lands near angle 6.2, so a closing line back to the first
		// point is still needed.
		for (float theta = 0; theta < 2 * Mathf.PI; theta += m_Theta)
		{
			float x = m_Radius * Mathf.Cos(theta);
			float y = m_Radius * Mathf.Sin(theta);
			Vector3 endPoint = new Vector3(x, y, 0);
			if (theta == 0)
			{
				firstPoint = endPoint;
			}
			else
			{
				Gizmos.DrawLine(beginPoint, endPoint);
			}
			beginPoint = endPoint;
		}

		//最后一条线
		Gizmos.DrawLine(firstPoint, beginPoint);

		Gizmos.color = c;
		Gizmos.matrix = old;
	}

}
