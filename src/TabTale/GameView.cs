using strange.extensions.mediation.impl;
using ZenmeNia;

namespace TabTale
{
	/// <summary>
	/// Base of the game's views. When the engine wakes it, its [Inject] properties are set from the
	/// bindings in force, then OnRegister and AddListeners run; on destroy RemoveListeners and OnUnRegister.
	/// </summary>
	public class GameView : View
	{
		protected readonly CoreLogger logger = new CoreLogger();

		protected override void Awake()
		{
			base.Awake();
			TallenorRoot.Inject(this);
			OnRegister();
			AddListeners();
		}

		protected override void OnDestroy()
		{
			RemoveListeners();
			OnUnRegister();
			base.OnDestroy();
		}

		protected virtual void OnEnable()
		{
		}

		protected virtual void OnDisable()
		{
		}

		protected virtual void OnRegister()
		{
		}

		protected virtual void OnUnRegister()
		{
		}

		protected virtual void AddListeners()
		{
		}

		protected virtual void RemoveListeners()
		{
		}
	}
}
