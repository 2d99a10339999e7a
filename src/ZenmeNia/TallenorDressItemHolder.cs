using UnityEngine.UI;

namespace ZenmeNia
{
	/// <summary>
	/// Config of one dress item: its id, its category and where it sits on the body.
	/// </summary>
	public class TallenorDressItemHolder
	{
		private const string IconFolder = "item/";

		public TallenorDressItemHolder(string id, TallenorDressCategoryHolder parentHolder)
		{
			this.id = id;
			ParentHolder = parentHolder;
		}

		public string id { get; private set; }

		public TallenorDressCategoryHolder ParentHolder { get; private set; }

		public TallenorDressCoverLayer CoverLayer
		{
			get { return ParentHolder.coverLayer; }
		}

		public void LoadIconImage(Image image, bool nativeSize = false)
		{
			TallenorSprite.SetSprite(image, IconFolder + id, nativeSize);
		}
	}
}
