/*
 * Prop creation modes with fixed values 0 to 2, stored in the creatState field of GamePropsData_1.
 */
namespace FrameWork.Battle
{
	public enum PropsCreatState
	{
		CreatWorld = 0,
		CreatLocal = 1,
		CurrentExit = 2,
	}
}
