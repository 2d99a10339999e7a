/*
 * Declares the nail scene's lockable state data, identified by the name nailStateData and created
 * afresh through Create, together with a state model typed to that data.
 */
using ZenmeNia;
using UnityEngine;

    public class NailStateData: TallenorLockableStateData
    {
        public NailStateData ()
        {

        }

        public override string GetStateName ()
        {
            return "nailStateData";
        }

        public override TallenorLockableStateData Create ()
        {
            return new NailStateData ();
        }
    }

	public class NailStateModel: TallenorLockableStateModel<NailStateData>
	{
		public NailStateModel ()
		{

		}
	}
