using System;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace Labs.Tests
{
    /// <summary>
    /// Drives a window through its protected handlers, as GameWindow.Run would, and reads back the
    /// frame it draws. Pixel coordinates count from the top left of the 800 by 600 client area.
    /// </summary>
    public class WindowDriver : IDisposable
    {
        public static readonly Func<byte, byte, byte, bool> Ruby = (r, g, b) => r > 30 && g < r / 2 && b < r / 2;
        public static readonly Func<byte, byte, byte, bool> Emerald = (r, g, b) => g > 30 && r < g / 2 && b < g / 2;
        public static readonly Func<byte, byte, byte, bool> Gold = (r, g, b) => r > 60 && g > r / 2 && g <= r && b < r / 2;

        private readonly GameWindow mWindow;
        private readonly Action<KeyPressEventArgs> mKeyPress;
        private readonly Action<FrameEventArgs> mRenderFrame;
        private readonly Action<EventArgs> mResize;
        private readonly Action<EventArgs> mUnload;
        private byte[] mPixels;

        public WindowDriver(GameWindow window, Action<EventArgs> load, Action<EventArgs> resize,
                            Action<KeyPressEventArgs> keyPress, Action<FrameEventArgs> renderFrame, Action<EventArgs> unload)
        {
            mWindow = window;
            mResize = resize;
            mKeyPress = keyPress;
            mRenderFrame = renderFrame;
            mUnload = unload;
            load(EventArgs.Empty);
            mResize(EventArgs.Empty);
            Draw();
        }

        /// <summary>
        /// Draws two frames and keeps the second, since after a resize the back buffer takes its
        /// new size only at the next swap.
        /// </summary>
        public void Draw()
        {
            mRenderFrame(new FrameEventArgs());
            mRenderFrame(new FrameEventArgs());
            int width = mWindow.ClientSize.Width, height = mWindow.ClientSize.Height;
            mPixels = new byte[width * height * 4];
            GL.ReadBuffer(ReadBufferMode.Back);
            GL.ReadPixels(0, 0, width, height, PixelFormat.Rgba, PixelType.UnsignedByte, mPixels);
        }

        public void Press(char key, int times)
        {
            for (int i = 0; i < times; i++)
            {
                mKeyPress(new KeyPressEventArgs(key));
            }
            Draw();
        }

        public void Resize(int width, int height)
        {
            mWindow.ClientSize = new System.Drawing.Size(width, height);
            // The window takes its new size when the X server's notice of it arrives.
            for (int i = 0; i < 100 && mWindow.ClientSize.Width != width; i++)
            {
                System.Threading.Thread.Sleep(10);
                mWindow.ProcessEvents();
            }
            mResize(EventArgs.Empty);
            Draw();
        }

        public bool Is(int x, int y, Func<byte, byte, byte, bool> colour)
        {
            int i = ((mWindow.ClientSize.Height - 1 - y) * mWindow.ClientSize.Width + x) * 4;
            return colour(mPixels[i], mPixels[i + 1], mPixels[i + 2]);
        }

        /// <summary>
        /// The mean column of the pixels of one colour on row y, or -1 where there are none.
        /// </summary>
        public int Column(int y, Func<byte, byte, byte, bool> colour)
        {
            int sum = 0, count = 0;
            for (int x = 0; x < mWindow.ClientSize.Width; x++)
            {
                if (Is(x, y, colour))
                {
                    sum += x;
                    count++;
                }
            }
            return count == 0 ? -1 : sum / count;
        }

        public void Dispose()
        {
            mUnload(EventArgs.Empty);
            mWindow.Dispose();
        }
    }
}
