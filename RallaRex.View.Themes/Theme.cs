/*
 * Abstract base holding a theme's display name and resource-dictionary Uri, both required to be
 * non-null, plus an Initialize hook that does nothing unless overridden.
 */
namespace RallaRex.View.Themes
{
    using System;

    public abstract class Theme
    {
        protected Theme(string name, Uri uri)
        {
            this.Name = name ?? throw new ArgumentNullException(nameof(name));
            this.Uri = uri ?? throw new ArgumentNullException(nameof(uri));
        }

        public string Name { get; }

        public Uri Uri { get; }

        public virtual void Initialize()
        {
        }
    }
}
