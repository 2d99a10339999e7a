// Stands in for StrangeIoC's View: the MonoBehaviour base of views. The framework's GameView does the
// injection when the engine wakes it.
using UnityEngine;

namespace strange.extensions.mediation.impl
{
	public class View : MonoBehaviour
	{
		protected virtual void Awake()
		{
		}

		protected virtual void Start()
		{
		}

		protected virtual void OnDestroy()
		{
		}
	}
}
