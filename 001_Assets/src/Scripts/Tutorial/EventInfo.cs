// argument of PetworldTutorial.OnContinue
public class EventInfo
{
}
