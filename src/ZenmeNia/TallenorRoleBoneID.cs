/*
 * Bone ids that TallenorRoleBody.GetBone maps to skeleton bones.
 */
namespace ZenmeNia
{
	public enum TallenorRoleBoneID
	{
		Head,
	}
}
