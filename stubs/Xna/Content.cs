// Stand-in for XNA Framework 3.1's content pipeline: a texture asset is read from
// <RootDirectory>/<name>.png beside the executable; an effect is a stand-in effect (no shader runs).
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentLoadException : Exception
    {
        public ContentLoadException(string message) : base(message) { }
    }

    public class ContentManager : IDisposable
    {
        private readonly Dictionary<string, object> loaded = new Dictionary<string, object>();

        public string RootDirectory { get; set; }

        public T Load<T>(string assetName)
        {
            object asset;
            if (loaded.TryGetValue(assetName, out asset))
                return (T)asset;
            if (typeof(T) == typeof(Effect))
                asset = new Effect();
            else
            {
                string path = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, RootDirectory ?? ""), assetName.Replace('\\', Path.DirectorySeparatorChar) + ".png");
                if (typeof(T) != typeof(Texture2D) || !File.Exists(path))
                    throw new ContentLoadException("Error loading \"" + assetName + "\". File not found.");
                using (FileStream stream = File.OpenRead(path))
                    asset = Texture2D.FromFile(null, stream);
            }
            loaded[assetName] = asset;
            return (T)asset;
        }

        public void Dispose()
        {
            loaded.Clear();
        }
    }
}

namespace Microsoft.Xna.Framework.Audio
{
    /// <summary>A sound effect as a type only: nothing loads or plays sound.</summary>
    public sealed class SoundEffect { }
}
