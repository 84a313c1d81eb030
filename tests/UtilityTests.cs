using System;
using System.IO;
using System.Linq;
using Labs.Utility;
using OpenTK;
using OpenTK.Graphics;
using Xunit;

namespace Labs.Tests
{
    public class UtilityTests
    {
        [Fact]
        public void LoadModelReadsBothFormats()
        {
            ModelUtility cube = ModelUtility.LoadModel("Utility/Models/lab22model.sjg");
            // 24 vertices of six floats, position then normal, so each cube face carries its own
            // corners and normal.
            Assert.Equal(24 * 6, cube.Vertices.Length);
            Assert.Equal(36, cube.Indices.Length);
            Assert.Equal(new float[] { -0.5f, -0.5f, -0.5f, -1, 0, 0 }, cube.Vertices.Take(6));

            foreach (ModelUtility model in new[] { cube, ModelUtility.LoadModel("Utility/Models/cylinder.bin") })
            {
                Assert.Equal(0, model.Vertices.Length % 6);
                Assert.Equal(0, model.Indices.Length % 3);
                // Indices count vertices, not floats: the largest valid one is Vertices.Length / 6
                // - 1, 23 for the cube.
                Assert.All(model.Indices, index => Assert.InRange(index, 0, model.Vertices.Length / 6 - 1));
                // Every sixth float from the fourth on starts a unit normal, if the numbers were
                // read in their order.
                for (int i = 3; i < model.Vertices.Length; i += 6)
                {
                    Vector3 normal = new Vector3(model.Vertices[i], model.Vertices[i + 1], model.Vertices[i + 2]);
                    Assert.InRange(normal.Length, 0.999f, 1.001f);
                }
            }

            // An .obj file must be rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => ModelUtility.LoadModel("Utility/Models/cylinder.obj"));
        }

        [Fact]
        public void ShaderThatDoesNotCompileNamesItsFile()
        {
            File.WriteAllText("broken.vert", "#version 330\nvoid main() { gl_Position = undefined; }\n");
            // The window provides the current GL 3.3 context that ShaderUtility needs.
            using (GameWindow window = new GameWindow(100, 100, GraphicsMode.Default, "", GameWindowFlags.Default,
                                                      DisplayDevice.Default, 3, 3, GraphicsContextFlags.ForwardCompatible))
            {
                ApplicationException error = Assert.Throws<ApplicationException>(
                    () => new ShaderUtility("broken.vert", "Lab3/Shaders/fLighting.frag"));
                Assert.Contains("broken.vert", error.Message);
                Assert.Contains("undefined", error.Message);
            }
        }
    }
}
