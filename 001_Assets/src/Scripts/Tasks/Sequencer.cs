// runs child tasks sequentially
public class Sequencer : SequenceTask
{
	#region INITIALIZATION
	public Sequencer()
	{
	}
	
	/// <summary>
	/// Play and Stop simply enter and leave the sequence state.
	/// </summary>
	public void Play()
	{
		EnterState();
	}
	
	public void Stop()
	{
		LeaveState();
	}
	#endregion
}
