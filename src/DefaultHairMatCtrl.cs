/*
 * Pushes a color, or a lighting-selection float, into every material in mats as a
 * ProceduralMaterial. It then rebuilds that material's textures so the change shows.
 */
using UnityEngine;

public class DefaultHairMatCtrl : MonoBehaviour
{
	public Material[] mats;
	public ParticleSystem hairPar;

	public void InitDefaultHaitMat(Color color)
	{
		for (int i = 0; i < mats.Length; i++)
		{
			ProceduralMaterial data = mats[i] as ProceduralMaterial;
			data.SetProceduralColor("Output_Color", color);
			data.RebuildTextures();
		}
	}

	public void ChangeLightEffect(int index)
	{
		for (int i = 0; i < mats.Length; i++)
		{
			ProceduralMaterial data = mats[i] as ProceduralMaterial;
			data.SetProceduralFloat("Input_Selection", index);
			data.RebuildTextures();
		}
	}
}
