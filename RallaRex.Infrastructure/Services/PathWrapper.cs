/*
 * A member-less subclass of SystemWrapper's PathWrap that gives the Path wrapper its own named
 * type.
 */
using SystemWrapper.IO;

namespace RallaRex.Infrastructure.Services
{
    public class PathWrapper : PathWrap
    {
    }
}
