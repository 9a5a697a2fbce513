// Stand-in for XNA Framework 3.1's Microsoft.Xna.Framework.Content namespace. Assets are read
// from <RootDirectory>/<asset> with any extension, beside the program: Texture2D is decoded by
// StbImageSharp; SpriteFont, Model, SoundEffect and Song are placeholders naming the asset; any
// other type is read by the ContentTypeReader<T> subclass found in the loaded assemblies.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using StbImageSharp;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentLoadException : Exception
    {
        public ContentLoadException(string message) : base(message) { }
    }

    public class ContentManager
    {
        private Game game;
        private Dictionary<string, object> loaded = new Dictionary<string, object>();
        public string RootDirectory { get; set; }

        internal ContentManager(Game game, string rootDirectory)
        {
            this.game = game;
            RootDirectory = rootDirectory;
        }

        public T Load<T>(string assetName)
        {
            object asset;
            if (!loaded.TryGetValue(assetName, out asset))
            {
                asset = Read<T>(assetName, Find(assetName));
                loaded[assetName] = asset;
            }
            return (T)asset;
        }

        /// <summary>
        /// Any file in the folder whose name, without its extension, matches the asset is taken,
        /// where XNA reads only the compiled .xnb file of that name.
        /// </summary>
        private string Find(string assetName)
        {
            string path = Path.Combine(AppContext.BaseDirectory, RootDirectory, assetName);
            string folder = Path.GetDirectoryName(path);
            if (Directory.Exists(folder))
                foreach (string file in Directory.GetFiles(folder))
                    if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(path) || Path.GetFileName(file) == Path.GetFileName(path))
                        return file;
            throw new ContentLoadException("Asset \"" + assetName + "\" was not found in " + folder);
        }

        private object Read<T>(string assetName, string file)
        {
            // The image file is decoded directly into RGBA pixels, unlike XNA, which reads a
            // texture already compiled into an .xnb asset.
            if (typeof(T) == typeof(Texture2D))
            {
                ImageResult image = ImageResult.FromMemory(File.ReadAllBytes(file), ColorComponents.RedGreenBlueAlpha);
                Color[] pixels = new Color[image.Width * image.Height];
                for (int i = 0; i < pixels.Length; i++)
                    pixels[i] = new Color(image.Data[i * 4], image.Data[i * 4 + 1], image.Data[i * 4 + 2], image.Data[i * 4 + 3]);
                Texture2D texture = new Texture2D(game.GraphicsDevice, image.Width, image.Height);
                texture.SetData(pixels);
                return texture;
            }
            if (typeof(T) == typeof(SpriteFont)) return new SpriteFont(assetName);
            if (typeof(T) == typeof(Model)) return new Model(assetName);
            if (typeof(T) == typeof(SoundEffect)) return new SoundEffect(assetName);
            if (typeof(T) == typeof(Song)) return new Song(assetName);
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                foreach (Type type in TypesOf(assembly))
                    if (type != null && !type.IsAbstract && typeof(ContentTypeReader<T>).IsAssignableFrom(type))
                        using (ContentReader input = new ContentReader(File.OpenRead(file)))
                            return ((ContentTypeReader<T>)Activator.CreateInstance(type)).ReadAsset(input);
            throw new ContentLoadException("No ContentTypeReader reads " + typeof(T).Name + " for \"" + assetName + "\"");
        }

        private static Type[] TypesOf(System.Reflection.Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types; }
        }
    }

    public class ContentReader : BinaryReader
    {
        internal ContentReader(Stream input) : base(input) { }
        public Vector3 ReadVector3() { return new Vector3(ReadSingle(), ReadSingle(), ReadSingle()); }
    }

    public abstract class ContentTypeReader<T>
    {
        protected abstract T Read(ContentReader input, T existingInstance);
        internal T ReadAsset(ContentReader input) { return Read(input, default(T)); }
    }
}
