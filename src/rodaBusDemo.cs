using UnityEngine;

/// <summary>
/// Turns the skin screen's demo spot, and the bus on it, slowly about its vertical axis.
/// </summary>
public class rodaBusDemo : MonoBehaviour
{
	const float grausPorSegundo = 20f;

	void Update()
	{
		transform.Rotate(Vector3.up, grausPorSegundo * Time.deltaTime);
	}
}
