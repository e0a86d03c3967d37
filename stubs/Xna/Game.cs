// Stand-in for XNA Framework 3.1: the game loop runs on a real Windows Forms window. Run() calls
// Initialize (whose base calls LoadContent), then Update and Draw at TargetElapsedTime inside the
// Windows Forms message loop, so Application message filters see the window's messages.
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    public class GameTime { }

    public sealed class GameWindow
    {
        internal readonly Form Form = new Form();

        public string Title
        {
            get { return Form.Text; }
            set { Form.Text = value; }
        }

        public bool AllowUserResizing
        {
            get { return Form.FormBorderStyle == FormBorderStyle.Sizable; }
            set { Form.FormBorderStyle = value ? FormBorderStyle.Sizable : FormBorderStyle.FixedSingle; }
        }
    }

    public sealed class GraphicsDeviceManager
    {
        private readonly Game game;
        private readonly GraphicsDevice device = new GraphicsDevice();

        public GraphicsDeviceManager(Game game)
        {
            this.game = game;
            game.graphicsDeviceManager = this;
            PreferredBackBufferWidth = 800;
            PreferredBackBufferHeight = 600;
            device.ResizeBackBuffer(PreferredBackBufferWidth, PreferredBackBufferHeight);
        }

        public GraphicsDevice GraphicsDevice { get { return device; } }
        public int PreferredBackBufferWidth { get; set; }
        public int PreferredBackBufferHeight { get; set; }
        public bool IsFullScreen { get; set; }
        public bool SynchronizeWithVerticalRetrace { get; set; }

        /// <summary>Sizes the back buffer and the window's client area to the preferred values.</summary>
        public void ApplyChanges()
        {
            device.ResizeBackBuffer(PreferredBackBufferWidth, PreferredBackBufferHeight);
            Form form = game.Window.Form;
            form.ClientSize = new Size(PreferredBackBufferWidth, PreferredBackBufferHeight);
            form.FormBorderStyle = IsFullScreen ? FormBorderStyle.None : FormBorderStyle.FixedSingle;
            form.WindowState = IsFullScreen ? FormWindowState.Maximized : FormWindowState.Normal;
        }
    }

    public class Game : IDisposable
    {
        internal GraphicsDeviceManager graphicsDeviceManager;
        private readonly GameWindow window = new GameWindow();
        private readonly ContentManager content = new ContentManager();
        private Timer timer;
        private bool exiting, ticking;

        public Game()
        {
            TargetElapsedTime = TimeSpan.FromTicks(166667);
            Mouse.Window = window.Form;
            window.Form.FormClosed += delegate
            {
                exiting = true;
                if (timer != null) timer.Stop();
                OnExiting(this, EventArgs.Empty);
                UnloadContent();
            };
        }

        public ContentManager Content { get { return content; } }
        public GameWindow Window { get { return window; } }
        public GraphicsDevice GraphicsDevice { get { return graphicsDeviceManager.GraphicsDevice; } }
        public TimeSpan TargetElapsedTime { get; set; }
        public bool IsMouseVisible { get; set; }
        public bool IsActive { get { return Form.ActiveForm == window.Form || window.Form.ContainsFocus; } }

        /// <summary>Initializes the game and runs its frames until the window closes.</summary>
        public void Run()
        {
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
            Keyboard.Listen();
            Initialize();
            timer = new Timer();
            timer.Interval = Math.Max(1, (int)TargetElapsedTime.TotalMilliseconds);
            timer.Tick += delegate { Tick(); };
            timer.Start();
            Application.Run(window.Form);
        }

        /// <summary>
        /// One frame. A modal dialog opened inside a frame runs its own message loop, whose timer
        /// ticks do not start another frame, as XNA's loop waits for the frame to return.
        /// </summary>
        private void Tick()
        {
            if (ticking) return;
            ticking = true;
            try
            {
                timer.Interval = Math.Max(1, (int)TargetElapsedTime.TotalMilliseconds);
                GameTime gameTime = new GameTime();
                Update(gameTime);
                if (!exiting)
                    Draw(gameTime);
            }
            finally
            {
                ticking = false;
            }
        }

        public void Exit()
        {
            window.Form.Close();
        }

        protected virtual void Initialize()
        {
            LoadContent();
        }

        protected virtual void LoadContent() { }
        protected virtual void UnloadContent() { }
        protected virtual void Update(GameTime gameTime) { }
        protected virtual void Draw(GameTime gameTime) { }
        protected virtual void OnExiting(object sender, EventArgs args) { }

        public void Dispose()
        {
            window.Form.Dispose();
        }
    }
}
