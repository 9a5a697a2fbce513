// Stand-in for XNA Framework 3.1's Microsoft.Xna.Framework namespace: real vector and matrix
// arithmetic (the matrix handed on to System.Numerics), and a Game whose Run calls Initialize,
// then Update and Draw with 1/60 s of game time per frame, back to back, until Exit is called.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Numerics = System.Numerics;

namespace Microsoft.Xna.Framework
{
    public struct Vector2
    {
        public float X, Y;
        public static Vector2 Zero { get { return new Vector2(0, 0); } }
        public Vector2(float x, float y) { X = x; Y = y; }
        public override string ToString() { return "(" + X + ", " + Y + ")"; }
    }

    public struct Vector3
    {
        public float X, Y, Z;
        public static Vector3 Zero { get { return new Vector3(0); } }
        public Vector3(float value) { X = value; Y = value; Z = value; }
        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.X, -a.Y, -a.Z); }
        public static float Distance(Vector3 a, Vector3 b)
        {
            return Numerics.Vector3.Distance(new Numerics.Vector3(a.X, a.Y, a.Z), new Numerics.Vector3(b.X, b.Y, b.Z));
        }
        internal Numerics.Vector3 ToNumerics() { return new Numerics.Vector3(X, Y, Z); }
    }

    public struct Rectangle
    {
        public int X, Y, Width, Height;
        public static Rectangle Empty { get { return new Rectangle(); } }
        public override string ToString() { return "(" + X + ", " + Y + ", " + Width + " x " + Height + ")"; }
    }

    /// <summary>A 4x4 matrix in row-vector layout; new Matrix() is all zeros.</summary>
    public struct Matrix
    {
        internal Numerics.Matrix4x4 Value;
        internal Matrix(Numerics.Matrix4x4 value) { Value = value; }
        /// <summary>
        /// Internal in this stub, where XNA's Matrix.Identity is public.
        /// </summary>
        internal static Matrix Identity { get { return new Matrix(Numerics.Matrix4x4.Identity); } }
        public static Matrix CreateTranslation(Vector3 position) { return new Matrix(Numerics.Matrix4x4.CreateTranslation(position.ToNumerics())); }
        public static Matrix CreateRotationZ(float radians) { return new Matrix(Numerics.Matrix4x4.CreateRotationZ(radians)); }
        public static Matrix CreateScale(Vector3 scales) { return new Matrix(Numerics.Matrix4x4.CreateScale(scales.ToNumerics())); }
        public static Matrix Multiply(Matrix a, Matrix b) { return new Matrix(a.Value * b.Value); }
        public static Matrix operator *(Matrix a, Matrix b) { return Multiply(a, b); }
    }

    public static class MathHelper
    {
        public static float Clamp(float value, float min, float max) { return Math.Min(Math.Max(value, min), max); }
    }

    public enum PlayerIndex { One, Two, Three, Four }

    public class GameTime
    {
        public TimeSpan ElapsedGameTime { get; private set; }
        /// <summary>
        /// The totalGameTime argument is dropped and only the elapsed time is kept, unlike XNA,
        /// whose GameTime also reports total game time.
        /// </summary>
        public GameTime(TimeSpan totalGameTime, TimeSpan elapsedGameTime) { ElapsedGameTime = elapsedGameTime; }
    }

    public class Game : IDisposable
    {
        internal GraphicsDeviceManager DeviceManager;
        private bool exitRequested;

        public ContentManager Content { get; private set; }
        public List<GameComponent> Components { get; private set; }
        public GraphicsDevice GraphicsDevice { get { return DeviceManager == null ? null : DeviceManager.GraphicsDevice; } }

        public Game()
        {
            Content = new ContentManager(this, "Content");
            Components = new List<GameComponent>();
        }

        public void Exit() { exitRequested = true; }

        public void Run()
        {
            if (DeviceManager != null) DeviceManager.CreateDevice();
            Initialize();
            TimeSpan step = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);
            TimeSpan total = TimeSpan.Zero;
            while (!exitRequested)
            {
                total += step;
                GameTime time = new GameTime(total, step);
                Update(time);
                Draw(time);
            }
        }

        /// <summary>
        /// Only initializes the components, whereas XNA's Game.Initialize also calls LoadContent,
        /// which this stub has no method for.
        /// </summary>
        protected virtual void Initialize() { foreach (GameComponent component in Components.ToArray()) component.Initialize(); }
        protected virtual void Update(GameTime gameTime) { foreach (GameComponent component in Components.ToArray()) component.Update(gameTime); }
        protected virtual void Draw(GameTime gameTime) { }

        public void Dispose() { foreach (GameComponent component in Components) component.Dispose(); }
    }

    public class GameComponent : IDisposable
    {
        public Game Game { get; private set; }
        public GameComponent(Game game) { Game = game; }
        public virtual void Initialize() { }
        public virtual void Update(GameTime gameTime) { }
        public void Dispose() { Dispose(true); }
        protected virtual void Dispose(bool disposing) { }
    }

    public class GraphicsDeviceManager
    {
        public GraphicsDevice GraphicsDevice { get; private set; }
        public int PreferredBackBufferWidth { get; set; }
        public int PreferredBackBufferHeight { get; set; }

        public GraphicsDeviceManager(Game game)
        {
            PreferredBackBufferWidth = 800;
            PreferredBackBufferHeight = 600;
            game.DeviceManager = this;
        }

        internal void CreateDevice() { GraphicsDevice = new GraphicsDevice(PreferredBackBufferWidth, PreferredBackBufferHeight); }

        public void ApplyChanges()
        {
            if (GraphicsDevice != null) GraphicsDevice.ResizeBackBuffer(PreferredBackBufferWidth, PreferredBackBufferHeight);
        }
    }
}
