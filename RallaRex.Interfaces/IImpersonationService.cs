/*
 * Impersonation contract that takes only the action, so the caller passes no credentials.
 */
using System;

namespace RallaRex.Interfaces
{
	public interface IImpersonationService
	{
		void Impersonate(Action action);
	}
}
