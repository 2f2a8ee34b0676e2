using UnityEngine;

/// <summary>
/// Root of the preload scene; the menu loads that scene only while no instance exists.
/// </summary>
public class cyveviaRootPreload : MonoBehaviour
{
	public static cyveviaRootPreload instancia;

	void Awake()
	{
		instancia = this;
	}
}
