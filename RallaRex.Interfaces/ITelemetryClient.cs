namespace RallaRex.Interfaces
{
	using System;

	public interface ITelemetryClient
	{
		/// <summary>
		/// Registers a View (i.e. - Window, User Control) for telemetry.
		/// </summary>
		void TrackPageView(Type type);
	}
}
