namespace PmRemote
{
	/// <summary>
	/// Alarm setup of one display channel. alarmType is ALARM_NONE (0), 1 Low or 2 High.
	/// </summary>
	public class PmData
	{
		public const int ALARM_NONE = 0;

		public struct S_ALARM
		{
			public short alarmType;
			public double setpoint;
			public double resetpoint;
		}
	}
}
