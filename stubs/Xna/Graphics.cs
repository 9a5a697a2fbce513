// Stand-in for XNA Framework 3.1's Microsoft.Xna.Framework.Graphics namespace. It is a renderer
// that rasterises nothing: each surface (the back buffer, or a render target's texture) keeps the
// colour of its last Clear and the list of sprite draws made into it since, so a run can be read.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public struct Color
    {
        public byte R, G, B, A;
        public Color(byte r, byte g, byte b) : this(r, g, b, 255) { }
        public Color(byte r, byte g, byte b, byte a) { R = r; G = g; B = b; A = a; }
        public static Color Black { get { return new Color(0, 0, 0); } }
        public static Color White { get { return new Color(255, 255, 255); } }
        public static Color TransparentBlack { get { return new Color(0, 0, 0, 0); } }
        public static bool operator ==(Color a, Color b) { return a.R == b.R && a.G == b.G && a.B == b.B && a.A == b.A; }
        public static bool operator !=(Color a, Color b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is Color && (Color)obj == this; }
        public override int GetHashCode() { return (R << 24) | (G << 16) | (B << 8) | A; }
        public override string ToString() { return "(" + R + ", " + G + ", " + B + ", " + A + ")"; }
    }

    public class Texture2D : IDisposable
    {
        private Color[] pixels;
        public int Width { get; private set; }
        public int Height { get; private set; }
        /// <summary>(stand-in) The colour of the last Clear of this texture as a surface.</summary>
        public Color Cleared;
        /// <summary>(stand-in) The draws made into this texture as a surface since its last Clear.</summary>
        public List<SpriteDraw> Drawn = new List<SpriteDraw>();

        public Texture2D(GraphicsDevice graphicsDevice, int width, int height)
        {
            Width = width;
            Height = height;
            pixels = new Color[width * height];
        }

        public void GetData(Color[] data) { Array.Copy(pixels, data, Math.Min(pixels.Length, data.Length)); }
        public void SetData(Color[] data) { Array.Copy(data, pixels, Math.Min(pixels.Length, data.Length)); }
        public void Dispose() { }
    }

    public class RenderTarget2D : IDisposable
    {
        private Texture2D texture;
        public int Width { get { return texture.Width; } }
        public int Height { get { return texture.Height; } }

        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format, RenderTargetUsage usage)
        {
            texture = new Texture2D(graphicsDevice, width, height);
        }

        public Texture2D GetTexture() { return texture; }
        public void Dispose() { }
    }

    public struct Viewport
    {
        public int X, Y, Width, Height;
        public float MinDepth, MaxDepth;
    }

    public class RenderState
    {
        public bool SeparateAlphaBlendEnabled;
        public Blend SourceBlend, DestinationBlend, AlphaSourceBlend, AlphaDestinationBlend;
    }

    public class GraphicsDevice
    {
        private RenderTarget2D target;
        /// <summary>(stand-in) The surface that the screen shows.</summary>
        public Texture2D BackBuffer { get; private set; }
        public Viewport Viewport { get; set; }
        public RenderState RenderState { get; private set; }

        internal GraphicsDevice(int width, int height)
        {
            RenderState = new RenderState();
            ResizeBackBuffer(width, height);
        }

        internal void ResizeBackBuffer(int width, int height) { BackBuffer = new Texture2D(this, width, height); }

        internal Texture2D Surface { get { return target == null ? BackBuffer : target.GetTexture(); } }

        public void SetRenderTarget(int renderTargetIndex, RenderTarget2D renderTarget) { target = renderTarget; }

        public void Clear(Color color)
        {
            Surface.Cleared = color;
            Surface.Drawn.Clear();
        }
    }

    /// <summary>(stand-in) One sprite or string drawn into a surface.</summary>
    public class SpriteDraw
    {
        public Texture2D Texture;
        public SpriteFont Font;
        public string Text;
        public Vector2 Position;
        public Rectangle? Source;
        public Color Color;
        public Matrix Transform;
    }

    public class SpriteBatch
    {
        private Matrix transform;
        public GraphicsDevice GraphicsDevice { get; private set; }

        public SpriteBatch(GraphicsDevice graphicsDevice) { GraphicsDevice = graphicsDevice; }

        public void Begin() { transform = Matrix.Identity; }
        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode, Matrix transformMatrix) { transform = transformMatrix; }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            GraphicsDevice.Surface.Drawn.Add(new SpriteDraw { Texture = texture, Position = position, Source = sourceRectangle, Color = color, Transform = transform });
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            GraphicsDevice.Surface.Drawn.Add(new SpriteDraw { Font = spriteFont, Text = text, Position = position, Color = color, Transform = transform });
        }

        public void End() { }
    }

    /// <summary>A placeholder for a font: it holds the asset it was loaded from.</summary>
    public class SpriteFont
    {
        public string Asset { get; private set; }
        internal SpriteFont(string asset) { Asset = asset; }
    }

    /// <summary>A placeholder for a 3D model: it holds the asset it was loaded from.</summary>
    public class Model
    {
        public string Asset { get; private set; }
        internal Model(string asset) { Asset = asset; }
    }

    public enum SurfaceFormat { Color }
    public enum RenderTargetUsage { DiscardContents }
    public enum SpriteBlendMode { AlphaBlend }
    public enum SpriteSortMode { Deferred }
    public enum SaveStateMode { None }
    public enum SpriteEffects { None }
    public enum Blend { One, SourceAlpha, InverseSourceAlpha }
}
