using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// A short glow over a dress item's mesh when it is put on.
	/// </summary>
	public static class TallenorSkinnedMeshEffect
	{
		private const string EffectMaterialPath = "Materials/dress_glow";
		private const float Duration = 0.5f;

		public static void Create(SkinnedMeshRenderer renderer)
		{
			GameObject effect = new GameObject(renderer.gameObject.name + "_glow");
			effect.transform.SetParent(renderer.transform, false);
			MeshRenderer glow = effect.AddComponent<MeshRenderer>();
			glow.material = Resources.Load<Material>(EffectMaterialPath);
			Object.Destroy(effect, Duration);
		}
	}
}
