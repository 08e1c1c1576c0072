namespace Renvefen.Framework
{
	// an input device read by the GamePad
	public interface IInputDevice
	{
		void Initialize();
		void Update(out LowLevelInputState state);
		void SetVibration(float a, float b);
	}
}
