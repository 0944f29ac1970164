/*
 * Holds offset, brightness, distance and material values for the inspector, also in edit mode.
 */
using UnityEngine;


[ExecuteInEditMode]
public class SettingMaterial : MonoBehaviour
{
	public Vector4 offset;
	public float brightness = 2.78f;
	public float distance = 100;
	public Material[] materials;
}
