/*
 * Contract taking a domain, user name, password and the action to run impersonated.
 */
using System;

namespace RallaRex.Interfaces
{
	public interface IImpersonation
	{
		void Impersonate(string domainName, string userName, string password, Action action);
	}
}
