/*
 * An EnvironmentWrap subclass that adds no members of its own.
 */
using SystemWrapper;

namespace RallaRex.Infrastructure.Services
{
    public class EnvironmentService : EnvironmentWrap
    {
    }
}
