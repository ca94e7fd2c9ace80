// Stand-in for Anti-Cheat Toolkit's obscured types: here they hold the value plainly.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt
	{
		int value;
		public static implicit operator ObscuredInt(int value) => new() { value = value };
		public static implicit operator int(ObscuredInt obscured) => obscured.value;
	}
	public struct ObscuredBool
	{
		bool value;
		public static implicit operator ObscuredBool(bool value) => new() { value = value };
		public static implicit operator bool(ObscuredBool obscured) => obscured.value;
	}
}
