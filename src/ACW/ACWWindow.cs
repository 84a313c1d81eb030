/*
 * Sets up and draws a small lit 3D scene in an OpenGL 3.3 window: a floor quad, an orbiting
 * pyramid, a cylinder and a loaded model that ride on the floor, and a spinning cube. OnLoad
 * compiles the shaders, uploads every mesh into its own vertex array object and sets the first
 * view, model and eye matrices. OnKeyPress changes the shared view and model matrices.
 * OnRenderFrame reads those matrices each frame, adds a time-based angle, pushes the light and
 * per-object material uniforms, and issues one draw per object. OnUnload releases every GL name
 * that OnLoad created.
 */
using System;
using System.Drawing;
using OpenTK.Graphics.OpenGL;
using OpenTK;
using Labs.Utility;
using System.Diagnostics;

namespace Labs.ACW
{
    public class ACWWindow : GameWindow
    {
        /// <summary>
        /// Buffer names for the cube mesh: slot 0 takes its vertices and slot 1 its indices, both
        /// recorded into cubeVAO_ID in OnLoad.
        /// </summary>
        private int[] cubeVBO_IDs = new int[3];
        private int cubeVAO_ID;
        /// <summary>
        /// Only slot 0 receives data; it holds the pyramid's interleaved vertices.
        /// </summary>
        private int[] pyramidVBO_IDs = new int[3];
        private int pyramidVAO_ID;
        private int[] mVBO_IDs = new int[3];
        /// <summary>
        /// Slot 0 records the floor quad's attribute layout and slot 1 records the cylinder's
        /// layout together with its index buffer.
        /// </summary>
        private int[] mVAO_IDs = new int[2];
        private int[] aVBO_IDs = new int[3];
        /// <summary>
        /// Slot 1 records the layout and index buffer of the mesh loaded from model.bin.
        /// </summary>
        private int[] aVAO_IDs = new int[2];
        private int[] tVBO_IDs = new int[2];
        private int tVAO_ID;

        /// <summary>
        /// The lighting program is made current in OnLoad and stays current, so every GL.Uniform
        /// call in this class writes to it.
        /// </summary>
        ShaderUtility mShader;
        ShaderUtility mTextureShader;
        ModelUtility cubeModel;
        ModelUtility mCylinderModel;
        ModelUtility mMysteryModel;

        /// <summary>
        /// mView maps world space to eye space. Each change must be re-uploaded to uView, and
        /// FragLight reads it every frame to move the light into eye space. The model matrices
        /// below hold each object's placement plus any turns added by key presses.
        /// </summary>
        Matrix4 mEye;
        Matrix4 mView;
        Matrix4 mPyramidModel;
        Matrix4 mCubeModel;
        Matrix4 mMysModel;
        Matrix4 mCylinModel;
        Matrix4 mGroundModel;
        System.Drawing.Imaging.BitmapData TextureData;
        Bitmap TextureBitmap;
        int mTexture_ID;
        

        /// <summary>
        /// Static, so they are shared by every window instance. The stopwatch times the gap between
        /// frames, and angle accumulates the elapsed seconds, which the render step uses directly
        /// as radians.
        /// </summary>
        static Stopwatch watch = new Stopwatch();
        static float angle = 0f;
        /// <summary>
        /// cam is true while the first-person view is active. allowed gates the w/s/a/d/q/e
        /// movement keys and is always set together with cam.
        /// </summary>
        bool cam = true;
        bool allowed = true;

        /// <summary>
        /// Requests an 800x600 window with a forward-compatible 3.3 context. Such a context drops
        /// the fixed-function pipeline, so all drawing goes through shaders and vertex array
        /// objects.
        /// </summary>
        public ACWWindow() : base(800, 600, OpenTK.Graphics.GraphicsMode.Default, "Assessed Coursework", GameWindowFlags.Default, DisplayDevice.Default, 3, 3, OpenTK.Graphics.GraphicsContextFlags.ForwardCompatible)
        {
        }

        protected override void OnLoad(EventArgs e)
        {
            // Restarts timing at load so the first frame's delta does not include start-up time.
            watch = Stopwatch.StartNew();
            GL.ClearColor(OpenTK.Graphics.Color4.Black);
            GL.Enable(EnableCap.DepthTest);
            GL.Enable(EnableCap.CullFace);

            cubeModel = ModelUtility.LoadModel("Utility/Models/lab22model.sjg");
            mTextureShader = new ShaderUtility("ACW/Shaders/vTexture.vert", "ACW/Shaders/fTexture.frag");
            mShader = new ShaderUtility("ACW/Shaders/vPassThrough.vert", "ACW/Shaders/fLighting.frag");

            // Must come before any uniform call, because GL.Uniform writes to the program that is
            // currently in use.
            GL.UseProgram(mShader.ShaderProgramID);

            // These two locations are reused for every mesh below. Each mesh uses the same layout
            // of three position floats followed by three normal floats.
            int positionLocation = GL.GetAttribLocation(mShader.ShaderProgramID, "vPosition");
            int normalLocation = GL.GetAttribLocation(mShader.ShaderProgramID, "vNormal");

            Vector4 lightPos = Vector4.Transform(new Vector4(2f, 1f, -8.5f, 1f), mView);
            int lightPosLocation = GL.GetUniformLocation(mShader.ShaderProgramID, "uLight.Position");
            GL.Uniform4(lightPosLocation, lightPos);

            Vector3 lightDir;
            Vector3 lightPosIn = new Vector3(-4f, -4.0f, -1f);
            Vector3.Normalize(ref lightPosIn, out lightDir);
            GL.Uniform3(lightPosLocation, lightDir);

            GL.GenVertexArrays(mVAO_IDs.Length, mVAO_IDs);
            GL.GenBuffers(mVBO_IDs.Length, mVBO_IDs);

            GL.GenVertexArrays(aVAO_IDs.Length, aVAO_IDs);
            GL.GenBuffers(aVBO_IDs.Length, aVBO_IDs);

            GL.GenBuffers(cubeVBO_IDs.Length, cubeVBO_IDs);
            GL.GenBuffers(pyramidVBO_IDs.Length, pyramidVBO_IDs);
             
            // Floor quad: a 20 by 20 square at y = 0, centred on its origin. Each vertex is a
            // position followed by the upward normal (0,1,0), giving 24 floats in all.
            float[] vertices = new float[] {
                                            -10, 0, -10, 0, 1, 0,
                                            -10, 0, 10, 0, 1, 0,
                                            10, 0, 10, 0, 1, 0,
                                            10, 0, -10, 0, 1, 0 };
            // The VAO is bound first so that the attribute pointers set below are recorded into it
            // rather than into whatever VAO was bound before.
            GL.BindVertexArray(mVAO_IDs[0]);

            GL.BindBuffer(BufferTarget.ArrayBuffer, mVBO_IDs[0]);
            GL.BufferData(BufferTarget.ArrayBuffer,
                          (IntPtr)(vertices.Length * sizeof(float)),
                          vertices,
                          BufferUsageHint.StaticDraw);

            // Reads back the byte size that the driver allocated. For the floor this must equal 24
            // floats × 4 = 96 bytes, or loading stops.
            int size;
            GL.GetBufferParameter(BufferTarget.ArrayBuffer,
                                  BufferParameterName.BufferSize,
                                  out size);
            if (vertices.Length * sizeof(float) != size)
            {
                throw new ApplicationException("Vertex data not loaded onto graphics card correctly");
            }
            GL.EnableVertexAttribArray(positionLocation);
            // Stride 24 is six floats of 4 bytes each. The normal offset of 12 skips the three
            // position floats.
            GL.VertexAttribPointer(positionLocation, 3, VertexAttribPointerType.Float, false, 24, 0);
            GL.EnableVertexAttribArray(normalLocation);
            GL.VertexAttribPointer(normalLocation, 3, VertexAttribPointerType.Float, false, 24, 12);

            // Eighteen vertices: four side triangles share the apex (0,1,0), and two triangles
            // close the base at y = -1. The second triple of every vertex is 0.5, 0.5, 0.5, and it
            // is fed to vNormal like a normal.
            float[] pyramidVertices = new float[] {
							  0, 1, 0, 0.5f, 0.5f, 0.5f,   -1, -1, 1, 0.5f, 0.5f, 0.5f,   1, -1, 1, 0.5f, 0.5f, 0.5f, 
							  0, 1, 0, 0.5f, 0.5f, 0.5f,   1, -1, 1, 0.5f, 0.5f, 0.5f,   1, -1, -1, 0.5f, 0.5f, 0.5f,
							  0, 1, 0, 0.5f, 0.5f, 0.5f,   1, -1, -1, 0.5f, 0.5f, 0.5f,   -1, -1, -1, 0.5f, 0.5f, 0.5f, 
							  0, 1, 0, 0.5f, 0.5f, 0.5f,   -1, -1, -1, 0.5f, 0.5f, 0.5f,   -1, -1, 1, 0.5f, 0.5f, 0.5f, 
							  -1, -1, 1, 0.5f, 0.5f, 0.5f,   -1,-1,-1, 0.5f, 0.5f, 0.5f,   1.0f, -1, -1, 0.5f, 0.5f, 0.5f,
							  1, -1, -1, 0.5f, 0.5f, 0.5f,   1, -1, 1, 0.5f, 0.5f, 0.5f,   -1, -1, 1, 0.5f, 0.5f, 0.5f
            };

            pyramidVAO_ID = GL.GenVertexArray();
            GL.BindVertexArray(pyramidVAO_ID);

            GL.BindBuffer(BufferTarget.ArrayBuffer, pyramidVBO_IDs[0]);
            GL.BufferData(BufferTarget.ArrayBuffer,
                          (IntPtr)(pyramidVertices.Length * sizeof(float)),
                          pyramidVertices,
                          BufferUsageHint.StaticDraw);

            GL.GetBufferParameter(BufferTarget.ArrayBuffer,
                                  BufferParameterName.BufferSize,
                                  out size);
            // 108 floats × 4 = 432 bytes is the size expected back from the driver.
            if (pyramidVertices.Length * sizeof(float) != size)
            {
                throw new ApplicationException("Vertex data not loaded onto graphics card correctly");
            }
            GL.EnableVertexAttribArray(positionLocation);
            GL.VertexAttribPointer(positionLocation, 3, VertexAttribPointerType.Float, false, 24, 0);
            GL.EnableVertexAttribArray(normalLocation);
            GL.VertexAttribPointer(normalLocation, 3, VertexAttribPointerType.Float, false, 24, 12);

            string textureFileName = "ACW/ciri.png";
            if (System.IO.File.Exists(textureFileName))
            {
                TextureBitmap = new System.Drawing.Bitmap(textureFileName);
                // A 180° turn followed by an X flip is a vertical flip. Bitmap rows start at the
                // top, while GL texture rows start at the bottom.
                TextureBitmap.RotateFlip(RotateFlipType.Rotate180FlipX);
                // The 32bppRgb layout stores bytes in memory as blue, green, red, unused, which is
                // why the upload below declares Bgra.
                TextureData = TextureBitmap.LockBits(new Rectangle(0, 0, TextureBitmap.Width, TextureBitmap.Height),
                                                     System.Drawing.Imaging.ImageLockMode.ReadOnly,
                                                     System.Drawing.Imaging.PixelFormat.Format32bppRgb);
            }
            else
            {
                // A missing image file aborts loading before any texture name is created.
                throw new Exception("Could not find file " + textureFileName);
            }

            GL.ActiveTexture(TextureUnit.Texture0);
            GL.GenTextures(1, out mTexture_ID);
            GL.BindTexture(TextureTarget.Texture2D, mTexture_ID);

            // create the texture on the graphics card
            GL.TexImage2D(TextureTarget.Texture2D, 0,
                          PixelInternalFormat.Rgba, TextureData.Width, TextureData.Height, 0,
                          OpenTK.Graphics.OpenGL.PixelFormat.Bgra, PixelType.UnsignedByte, TextureData.Scan0);

            // Set some texture parameters
            GL.TexParameter(TextureTarget.Texture2D,
                            TextureParameterName.TextureMinFilter,
                            (int)TextureMinFilter.Linear);
            GL.TexParameter(TextureTarget.Texture2D,
                            TextureParameterName.TextureMagFilter,
                            (int)TextureMinFilter.Linear);

            // Clean up Bitmap
            TextureBitmap.UnlockBits(TextureData);
            // TexImage2D has already copied the pixels into GL, so the bitmap can be unlocked and
            // released here.
            TextureBitmap.Dispose();

            // The starting first-person view. The 'l' toggle restores the same translation when it
            // returns to this view.
            mView = Matrix4.CreateTranslation(1f, -2f, 1f);
            int viewLocation = GL.GetUniformLocation(mShader.ShaderProgramID, "uView");
            GL.UniformMatrix4(viewLocation, true, ref mView);

            mCylinderModel = ModelUtility.LoadModel("Utility/Models/cylinder.bin");
            
            GL.BindVertexArray(mVAO_IDs[1]);

            GL.BindBuffer(BufferTarget.ArrayBuffer, mVBO_IDs[1]);
            GL.BufferData(BufferTarget.ArrayBuffer,
                          (IntPtr)(mCylinderModel.Vertices.Length * sizeof(float)),
                          mCylinderModel.Vertices,
                          BufferUsageHint.StaticDraw);

            // An element buffer bound while a VAO is bound is stored in that VAO, so the later
            // DrawElements only needs the VAO bound.
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, mVBO_IDs[2]);
            GL.BufferData(BufferTarget.ElementArrayBuffer,
                          (IntPtr)(mCylinderModel.Indices.Length * sizeof(float)),
                          mCylinderModel.Indices,
                          BufferUsageHint.StaticDraw);

            GL.GetBufferParameter(BufferTarget.ArrayBuffer,
                                  BufferParameterName.BufferSize,
                                  out size);
            if (mCylinderModel.Vertices.Length * sizeof(float) != size)
            {
                throw new ApplicationException("Vertex data not loaded onto graphics card correctly");
            }
            GL.GetBufferParameter(BufferTarget.ElementArrayBuffer,
                                  BufferParameterName.BufferSize,
                                  out size);
            // Indices are checked as 4-byte ints. This matches the UnsignedInt type that
            // OnRenderFrame passes to DrawElements.
            if (mCylinderModel.Indices.Length * sizeof(int) != size)
            {
                throw new ApplicationException("Index data not loaded onto graphics card correctly");
            }

            GL.EnableVertexAttribArray(positionLocation);
            GL.VertexAttribPointer(positionLocation, 3, VertexAttribPointerType.Float, false, 24, 0);
            GL.EnableVertexAttribArray(normalLocation);
            GL.VertexAttribPointer(normalLocation, 3, VertexAttribPointerType.Float, false, 24, 12);

            // Unbinding stops the next mesh's buffer binds from changing the cylinder's VAO.
            GL.BindVertexArray(0);

            // Same upload steps as the cylinder, into aVAO_IDs[1] with aVBO_IDs[1] for vertices
            // and aVBO_IDs[2] for indices.
            mMysteryModel = ModelUtility.LoadModel("Utility/Models/model.bin");

            GL.BindVertexArray(aVAO_IDs[1]);

            GL.BindBuffer(BufferTarget.ArrayBuffer, aVBO_IDs[1]);
            GL.BufferData(BufferTarget.ArrayBuffer,
                          (IntPtr)(mMysteryModel.Vertices.Length * sizeof(float)),
                          mMysteryModel.Vertices,
                          BufferUsageHint.StaticDraw);

            GL.BindBuffer(BufferTarget.ElementArrayBuffer, aVBO_IDs[2]);
            GL.BufferData(BufferTarget.ElementArrayBuffer,
                          (IntPtr)(mMysteryModel.Indices.Length * sizeof(float)),
                          mMysteryModel.Indices,
                          BufferUsageHint.StaticDraw);

            GL.GetBufferParameter(BufferTarget.ArrayBuffer,
                                  BufferParameterName.BufferSize,
                                  out size);
            if (mMysteryModel.Vertices.Length * sizeof(float) != size)
            {
                throw new ApplicationException("Vertex data not loaded onto graphics card correctly");
            }
            GL.GetBufferParameter(BufferTarget.ElementArrayBuffer,
                                  BufferParameterName.BufferSize,
                                  out size);
            if (mMysteryModel.Indices.Length * sizeof(int) != size)
            {
                throw new ApplicationException("Index data not loaded onto graphics card correctly");
            }

            GL.EnableVertexAttribArray(positionLocation);
            GL.VertexAttribPointer(positionLocation, 3, VertexAttribPointerType.Float, false, 24, 0);
            GL.EnableVertexAttribArray(normalLocation);
            GL.VertexAttribPointer(normalLocation, 3, VertexAttribPointerType.Float, false, 24, 12);

            GL.BindVertexArray(0);

            cubeVAO_ID = GL.GenVertexArray();
            GL.GenBuffers(mVBO_IDs.Length, mVBO_IDs);

            GL.BindVertexArray(cubeVAO_ID);

            // The cube's data goes into the cubeVBO_IDs names generated earlier in OnLoad, and is
            // recorded into cubeVAO_ID.
            GL.BindBuffer(BufferTarget.ArrayBuffer, cubeVBO_IDs[0]);
            GL.BufferData(BufferTarget.ArrayBuffer,
                          (IntPtr)(cubeModel.Vertices.Length * sizeof(float)),
                          cubeModel.Vertices,
                          BufferUsageHint.StaticDraw);

            GL.BindBuffer(BufferTarget.ElementArrayBuffer, cubeVBO_IDs[1]);
            GL.BufferData(BufferTarget.ElementArrayBuffer,
                          (IntPtr)(cubeModel.Indices.Length * sizeof(float)),
                          cubeModel.Indices,
                          BufferUsageHint.StaticDraw);

            
            GL.GetBufferParameter(BufferTarget.ArrayBuffer,
                                  BufferParameterName.BufferSize,
                                  out size);
            if (cubeModel.Vertices.Length * sizeof(float) != size)
            {
                throw new ApplicationException("Vertex data not loaded onto graphics card correctly");
            }
            GL.GetBufferParameter(BufferTarget.ElementArrayBuffer,
                                  BufferParameterName.BufferSize,
                                  out size);
            if (cubeModel.Indices.Length * sizeof(int) != size)
            {
                throw new ApplicationException("Index data not loaded onto graphics card correctly");
            }

            GL.EnableVertexAttribArray(positionLocation);
            GL.VertexAttribPointer(positionLocation, 3, VertexAttribPointerType.Float, false, 24, 0);
            GL.EnableVertexAttribArray(normalLocation);
            GL.VertexAttribPointer(normalLocation, 3, VertexAttribPointerType.Float, false, 24, 12);

            GL.BindVertexArray(0);
            

            //Creating matrices
            mEye =Matrix4.CreateTranslation(1f, -2.5f, 2f);

            int eyePosition = GL.GetUniformLocation(mShader.ShaderProgramID, "uEyePosition");
            GL.UniformMatrix4(eyePosition, true, ref mEye);
            // Floor centred at z = -5. The cylinder is placed relative to the floor, and the
            // loaded model is placed relative to the cylinder. The cube is drawn at (1,2,-9), and
            // the pyramid's offset becomes the radius of its orbit.
            mGroundModel = Matrix4.CreateTranslation(0f, 0f, -5f);

            mCylinModel = Matrix4.CreateTranslation(0f, 1f, -5f);
            mMysModel = Matrix4.CreateTranslation(-0.2f, 2f, -4.85f);

            mCubeModel = Matrix4.CreateTranslation(1f, 2f, -9f);

            mPyramidModel = Matrix4.CreateTranslation(-2f, 1f, -5f);
            setEyePosition();
            base.OnLoad(e);
        }
        
        /// <summary>
        /// Transforms the fixed point (1,1,1) by the current mView and uploads the result as
        /// uEyePosition. It runs only at the end of OnLoad, so the value reflects the starting
        /// view.
        /// </summary>
        private void setEyePosition()
        {
            int eyePosition = GL.GetUniformLocation(mShader.ShaderProgramID, "uEyePosition");

            Vector4 eyePos = Vector4.Transform(new Vector4(1f, 1f, 1f, 1f), mView);
            GL.Uniform4(eyePosition, eyePos);
        }
        /// <summary>
        /// Works like setEyePosition, but transforms the point (0,1,-8.5) instead.
        /// </summary>
        private void updateEyePosition()
        {
            int eyePosition = GL.GetUniformLocation(mShader.ShaderProgramID, "uEyePosition");

            Vector4 eyePos = Vector4.Transform(new Vector4(0f, 1f, -8.5f, 1f), mView);
            GL.Uniform4(eyePosition, eyePos);
        }

        /// <summary>
        /// Runs every frame. The world-space light at (2,3,-8.5) is multiplied by mView, so it
        /// stays fixed in the world as the camera moves. With the starting view, a translation of
        /// (1,-2,1), it becomes (3,1,-7.5) in eye space. The ambient, diffuse and specular
        /// strengths are then set.
        /// </summary>
        private void FragLight()
        {
            int lightPositionLocation = GL.GetUniformLocation(mShader.ShaderProgramID,
                                                    "uLight.Position");
            Vector4 lightPosition = new Vector4(2f,3f, -8.5f, 1f);
            lightPosition = Vector4.Transform(lightPosition, mView);
            GL.Uniform4(lightPositionLocation, lightPosition);

            int ambientLightLocation = GL.GetUniformLocation(mShader.ShaderProgramID,
                                                             "uLight.AmbientLight");
            Vector3 ambientLight = new Vector3(0.9f, 0.9f, 0.9f);
            GL.Uniform3(ambientLightLocation, ambientLight);

            int diffuseLightLocation = GL.GetUniformLocation(mShader.ShaderProgramID,
                                                             "uLight.DiffuseLight");
            Vector3 diffuseLight = new Vector3(2, 2, 2);
            GL.Uniform3(diffuseLightLocation, diffuseLight);

            int specularLightLocation = GL.GetUniformLocation(mShader.ShaderProgramID,
                                                              "uLight.SpecularLight");
            Vector3 specularLight = new Vector3(5, 5, 5);
            GL.Uniform3(specularLightLocation, specularLight);
        }

        /// <summary>
        /// Each material method overwrites the same shared uMaterial uniforms. It must therefore
        /// run after an object's model matrix is uploaded and before that object's draw, because
        /// the last call before a draw wins. Shininess here is 0.6 × 128 = 76.8.
        /// </summary>
        private void RubyMaterial()
        {
            int ambientReflectivityLocation = GL.GetUniformLocation(mShader.ShaderProgramID,
                                                                    "uMaterial.AmbientReflectivity");
            Vector3 ambientReflectivity = new Vector3(0.1745f, 0.01175f, 0.01175f);
            GL.Uniform3(ambientReflectivityLocation, ambientReflectivity);

            int diffuseReflectivityLocation = GL.GetUniformLocation(mShader.ShaderProgramID,
                                                                    "uMaterial.DiffuseReflectivity");
            Vector3 diffuseReflectivity = new Vector3(0.61424f, 0.04136f, 0.04136f);
            GL.Uniform3(diffuseReflectivityLocation, diffuseReflectivity);

            int specularReflectivityLocation = GL.GetUniformLocation(mShader.ShaderProgramID,
                                                                     "uMaterial.SpecularReflectivity");
            Vector3 specularReflectivity = new Vector3(0.727811f, 0.626959f, 0.626959f);
            GL.Uniform3(specularReflectivityLocation, specularReflectivity);

            int shininessLocation = GL.GetUniformLocation(mShader.ShaderProgramID,
                                                         "uMaterial.Shininess");
            float shininess = 0.6f;
            shininess *= 128.0f;
            GL.Uniform1(shininessLocation, shininess);
        }

        /// <summary>
        /// Writes the same four uniforms as the other material methods. Shininess is 0.6 × 128 =
        /// 76.8.
        /// </summary>
        private void EmeraldMaterial()
        {
            int ambientReflectivityLocation = GL.GetUniformLocation(mShader.ShaderProgramID,
                                                                    "uMaterial.AmbientReflectivity");
            Vector3 ambientReflectivity = new Vector3(0.0215f, 0.1745f, 0.0215f);
            GL.Uniform3(ambientReflectivityLocation, ambientReflectivity);

            int diffuseReflectivityLocation = GL.GetUniformLocation(mShader.ShaderProgramID,
                                                                    "uMaterial.DiffuseReflectivity");
            Vector3 diffuseReflectivity = new Vector3(0.07568f, 0.61424f, 0.07568f);
            GL.Uniform3(diffuseReflectivityLocation, diffuseReflectivity);

            int specularReflectivityLocation = GL.GetUniformLocation(mShader.ShaderProgramID,
                                                                     "uMaterial.SpecularReflectivity");
            Vector3 specularReflectivity = new Vector3(0.633f, 0.727811f, 0.633f);
            GL.Uniform3(specularReflectivityLocation, specularReflectivity);

            int shininessLocation = GL.GetUniformLocation(mShader.ShaderProgramID,
                                                         "uMaterial.Shininess");
            float shininess = 0.6f;
            shininess *= 128.0f;
            GL.Uniform1(shininessLocation, shininess);
        }

        /// <summary>
        /// Used for both the floor and the cube. Shininess is 0.4 × 128 = 51.2.
        /// </summary>
        private void GoldMaterial()
        {
            int ambientReflectivityLocation = GL.GetUniformLocation(mShader.ShaderProgramID,
                                                                    "uMaterial.AmbientReflectivity");
            Vector3 ambientReflectivity = new Vector3(0.24725f, 0.1995f, 0.0745f);
            GL.Uniform3(ambientReflectivityLocation, ambientReflectivity);

            int diffuseReflectivityLocation = GL.GetUniformLocation(mShader.ShaderProgramID,
                                                                    "uMaterial.DiffuseReflectivity");
            Vector3 diffuseReflectivity = new Vector3(0.75164f, 0.60648f, 0.22648f);
            GL.Uniform3(diffuseReflectivityLocation, diffuseReflectivity);

            int specularReflectivityLocation = GL.GetUniformLocation(mShader.ShaderProgramID,
                                                                     "uMaterial.SpecularReflectivity");
            Vector3 specularReflectivity = new Vector3(0.628281f, 0.555802f, 0.366065f);
            GL.Uniform3(specularReflectivityLocation, specularReflectivity);

            int shininessLocation = GL.GetUniformLocation(mShader.ShaderProgramID,
                                                         "uMaterial.Shininess");
            float shininess = 0.4f;
            shininess *= 128.0f;
            GL.Uniform1(shininessLocation, shininess);
        }

        /// <summary>
        /// Used for the pyramid. Shininess is 0.1 × 128 = 12.8.
        /// </summary>
        private void TurquoiseMaterial()
        {
            int ambientReflectivityLocation = GL.GetUniformLocation(mShader.ShaderProgramID,
                                                                    "uMaterial.AmbientReflectivity");
            Vector3 ambientReflectivity = new Vector3(0.1f, 0.18725f, 0.1745f);
            GL.Uniform3(ambientReflectivityLocation, ambientReflectivity);

            int diffuseReflectivityLocation = GL.GetUniformLocation(mShader.ShaderProgramID,
                                                                    "uMaterial.DiffuseReflectivity");
            Vector3 diffuseReflectivity = new Vector3(0.396f, 0.74151f, 0.69102f);
            GL.Uniform3(diffuseReflectivityLocation, diffuseReflectivity);

            int specularReflectivityLocation = GL.GetUniformLocation(mShader.ShaderProgramID,
                                                                     "uMaterial.SpecularReflectivity");
            Vector3 specularReflectivity = new Vector3(0.297254f, 0.30829f, 0.306678f);
            GL.Uniform3(specularReflectivityLocation, specularReflectivity);

            int shininessLocation = GL.GetUniformLocation(mShader.ShaderProgramID,
                                                         "uMaterial.Shininess");
            float shininess = 0.1f;
            shininess *= 128.0f;
            GL.Uniform1(shininessLocation, shininess);
        }


        /// <summary>
        /// Called when your window is resized. Set your viewport here. It is also
        /// a good place to set up your projection matrix (which probably changes
        /// along when the aspect ratio of your window).
        /// </summary>
        /// <param name="e">Not used.</param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            GL.Viewport(ClientRectangle);
  
            // A resize can arrive before OnLoad has built the shader, so the projection upload
            // waits until the shader exists.
            if (mShader != null)
            {
                int projLocation = GL.GetUniformLocation(mShader.ShaderProgramID, "uProjection");
                // The field of view is 1 radian (about 57.3°). At 800x600 the aspect is 1.333.
                // Geometry closer than 0.5 or farther than 25 units from the eye is clipped.
                Matrix4 projection = Matrix4.CreatePerspectiveFieldOfView(1f, (float)ClientRectangle.Width / ClientRectangle.Height, 0.5f, 25f);
                GL.UniformMatrix4(projLocation, true, ref projection);
            }

        }

        /// <summary>
        /// Called when a key is pressed.  Use the OpenTK.Input query
        /// methods to determine the state of modifier keys, system keys,
        /// function keys, etc.
        /// </summary>
        /// <param name="e">Contains information about the character pressed.</param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);

            //Camera view toggle
            if (e.KeyChar == 'l')
            {
                if (cam == true)
                {
                    // Overhead view: translate first, then tilt 0.5 radians about the eye-space X
                    // axis. Clearing allowed locks out the movement keys while this view is
                    // active.
                    mView = Matrix4.CreateTranslation(2f, -6f, -4);
                    mView = mView * Matrix4.CreateRotationX(0.5f);
                    int viewLocation = GL.GetUniformLocation(mShader.ShaderProgramID, "uView");
                    GL.UniformMatrix4(viewLocation, true, ref mView);
                    cam = false;
                    allowed = false;
                }
                else
                {
                    // Rebuilds the starting view from scratch, so any earlier w/s/a/d/q/e movement
                    // is discarded.
                    mView = Matrix4.CreateTranslation(1f, -2f, 1f);
                    int viewLocation = GL.GetUniformLocation(mShader.ShaderProgramID, "uView");
                    GL.UniformMatrix4(viewLocation, true, ref mView);
                    cam = true;
                    allowed = true;
                }
            }
            //Camera and Position controls
            //If the camera is in the first person position
            if(allowed == true)
            {
                //Positional control for camera
                if (e.KeyChar == 'w')
                {
                    
                    // Post-multiplying applies the step in eye space after the existing view. 'w'
                    // shifts the world 0.05 toward the viewer, which moves the camera forward
                    // along its current facing, whatever turns came before. Each key-press event
                    // moves one step.
                    mView *= Matrix4.CreateTranslation(0f, 0f, 0.05f);
                    int viewLocation = GL.GetUniformLocation(mShader.ShaderProgramID, "uView");
                    GL.UniformMatrix4(viewLocation, true, ref mView);
                }
                if (e.KeyChar == 's')
                {
                    mView *= Matrix4.CreateTranslation(0f, 0f, -0.05f);
                    int viewLocation = GL.GetUniformLocation(mShader.ShaderProgramID, "uView");
                    GL.UniformMatrix4(viewLocation, true, ref mView);
                }
                if (e.KeyChar == 'a')
                {
                    mView *= Matrix4.CreateTranslation(0.05f, 0f, 0f);
                    int viewLocation = GL.GetUniformLocation(mShader.ShaderProgramID, "uView");
                    GL.UniformMatrix4(viewLocation, true, ref mView);
                }
                if (e.KeyChar == 'd')
                {
                    mView *= Matrix4.CreateTranslation(-0.05f, 0f, 0f);
                    int viewLocation = GL.GetUniformLocation(mShader.ShaderProgramID, "uView");
                    GL.UniformMatrix4(viewLocation, true, ref mView);
                }
                if (e.KeyChar == 'q')
                {
                    // The rotation is applied in eye space, so the camera turns 0.025 radians
                    // (about 1.43°) about its own vertical axis, not the world's.
                    mView *= Matrix4.CreateRotationY(0.025f);
                    int viewLocation = GL.GetUniformLocation(mShader.ShaderProgramID, "uView");
                    GL.UniformMatrix4(viewLocation, true, ref mView);
                }
                if (e.KeyChar == 'e')
                {
                    mView *= Matrix4.CreateRotationY(-0.025f);
                    int viewLocation = GL.GetUniformLocation(mShader.ShaderProgramID, "uView");
                    GL.UniformMatrix4(viewLocation, true, ref mView);
                }
            }


            //Object transformations control
            if(e.KeyChar == 'z')
            {

                // Removes the floor's translation, rotates, then puts the translation back. This
                // turns the floor about its own centre (0,0,-5) rather than the world origin. The
                // cylinder and model are composed with mGroundModel when drawn, so they swing with
                // it.
                Vector3 translation = mGroundModel.ExtractTranslation();
                Matrix4 mT = Matrix4.CreateTranslation(translation);
                Matrix4 minusT = Matrix4.CreateTranslation(-translation);
                mGroundModel = mGroundModel * minusT * Matrix4.CreateRotationY(-0.025f) * mT;
            }
            if (e.KeyChar == 'x')
            {
                Vector3 translation = mGroundModel.ExtractTranslation();
                Matrix4 mT = Matrix4.CreateTranslation(translation);
                Matrix4 minusT = Matrix4.CreateTranslation(-translation);
                mGroundModel = mGroundModel * minusT * Matrix4.CreateRotationY(0.025f) * mT;
            }

            if (e.KeyChar == 'c')
            {
                Vector3 translation = mCylinModel.ExtractTranslation();
                Matrix4 mT = Matrix4.CreateTranslation(translation);
                Matrix4 minusT = Matrix4.CreateTranslation(-translation);
                // minusT × mT multiplies to the identity, so the result is the rotation applied
                // before the cylinder's own transform. This turns the cylinder about its own
                // vertical axis. The loaded model is composed with this matrix, so it turns too.
                mCylinModel = Matrix4.CreateRotationY(-0.025f) * mCylinModel * minusT * mT;
            }
            if (e.KeyChar == 'v')
            {
                Vector3 translation = mCylinModel.ExtractTranslation();
                Matrix4 mT = Matrix4.CreateTranslation(translation);
                Matrix4 minusT = Matrix4.CreateTranslation(-translation);
                mCylinModel = Matrix4.CreateRotationY(0.025f) * mCylinModel * minusT * mT;
            }
            if (e.KeyChar == 'b')
            {
                Vector3 translation = mMysModel.ExtractTranslation();
                Matrix4 mT = Matrix4.CreateTranslation(translation);
                Matrix4 minusT = Matrix4.CreateTranslation(-translation);
                // Turns the loaded model about its own vertical axis in one direction only; no key
                // turns it the other way.
                mMysModel = Matrix4.CreateRotationY(0.025f) * mMysModel * minusT * mT;
            }
        }

        protected override void OnUpdateFrame(FrameEventArgs e)
        {
            base.OnUpdateFrame(e);
        }


        protected override void OnRenderFrame(FrameEventArgs e)
        {
            GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);

            watch.Stop();
            // Ticks divided by ticks per second gives seconds. At 60 frames per second about
            // 0.0167 is added each frame, so angle grows by roughly 1 radian per second.
            float deltaTime = (float)watch.ElapsedTicks / Stopwatch.Frequency;
            watch.Restart();
            angle += deltaTime;

            // Recomputed each frame so that view changes from key presses also move the light into
            // the new eye space.
            FragLight();

            int modelLocation = GL.GetUniformLocation(mShader.ShaderProgramID, "uModel");
            GL.UniformMatrix4(modelLocation, true, ref mGroundModel);
            GoldMaterial();
            GL.BindVertexArray(mVAO_IDs[0]);
            // A fan of 4 vertices forms 2 triangles covering the quad.
            GL.DrawArrays(PrimitiveType.TriangleFan, 0, 4);


            // Translating first and then rotating about the world Y axis makes the pyramid orbit
            // rather than spin in place. It circles at height 1, at a radius of √(4+25) ≈ 5.39 in
            // the XZ plane.
            Matrix4 mPyra = mPyramidModel * Matrix4.CreateRotationY(angle);
            modelLocation = GL.GetUniformLocation(mShader.ShaderProgramID, "uModel");
            GL.UniformMatrix4(modelLocation, true, ref mPyra);
            TurquoiseMaterial();
            GL.BindVertexArray(pyramidVAO_ID);
            // 18 vertices make 6 triangles.
            GL.DrawArrays(PrimitiveType.Triangles, 0, 18);

            // Composed after the floor's matrix. At the start, T(0,1,-5) × T(0,0,-5) places the
            // cylinder at (0,1,-10). Floor turns from z/x then swing it around the floor's centre.
            Matrix4 mCylin =  mCylinModel * mGroundModel;
            modelLocation = GL.GetUniformLocation(mShader.ShaderProgramID, "uModel");
            GL.UniformMatrix4(modelLocation, true, ref mCylin);
            EmeraldMaterial();
            GL.BindVertexArray(mVAO_IDs[1]);
            GL.DrawElements(BeginMode.Triangles, mCylinderModel.Indices.Length, DrawElementsType.UnsignedInt, 0);

            // The model is placed relative to mCylinModel, so c/v turns it along with the
            // cylinder. mMysModel * mCylinModel already holds the floor's offset, so only the
            // floor's turn about its centre is added, which carries the model round with the
            // cylinder on z/x. The Y rotation is a fixed constant, not angle, so this model does
            // not spin on its own.
            Matrix4 mMysTemp = Matrix4.CreateRotationY(42f)*mMysModel * mCylinModel * Matrix4.CreateTranslation(-mGroundModel.ExtractTranslation()) * mGroundModel;
            // At the start the floor's translation cancels, so the model lands at (-0.2,2,-4.85) +
            // (0,1,-5) = (-0.2,3,-9.85). The 42-radian turn is applied first, at the model's own
            // origin, so it changes only the model's facing, not its position.
            modelLocation = GL.GetUniformLocation(mShader.ShaderProgramID, "uModel");
            GL.UniformMatrix4(modelLocation, true, ref mMysTemp);
            RubyMaterial();
            GL.BindVertexArray(aVAO_IDs[1]);
            GL.DrawElements(BeginMode.Triangles, mMysteryModel.Indices.Length, DrawElementsType.UnsignedInt, 0);

            // The X, Y and Z rotations all use the same angle and are applied before the
            // translation. The cube therefore tumbles about its own centre at (1,2,-9).
            Matrix4 mCube = Matrix4.CreateRotationX(angle) * Matrix4.CreateRotationY(angle) * Matrix4.CreateRotationZ(angle) * mCubeModel;
            modelLocation = GL.GetUniformLocation(mShader.ShaderProgramID, "uModel");
            GL.UniformMatrix4(modelLocation, true, ref mCube);
            GoldMaterial();
            GL.BindVertexArray(cubeVAO_ID);
            GL.DrawElements(BeginMode.Triangles, cubeModel.Indices.Length, DrawElementsType.UnsignedInt, 0);

            // The VAO is unbound before the back buffer is presented.
            GL.BindVertexArray(0);
            SwapBuffers();

            base.OnRenderFrame(e);
        }

        
        
        /// <summary>
        /// Buffers and the VAO are unbound before deletion. Then every buffer and VAO name, the
        /// texture and both shader programs are released while the context still exists.
        /// </summary>
        protected override void OnUnload(EventArgs e)
        {
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, 0);
            GL.BindVertexArray(0);
            GL.DeleteBuffers(mVBO_IDs.Length, mVBO_IDs);
            GL.DeleteVertexArrays(mVAO_IDs.Length, mVAO_IDs);
            GL.DeleteBuffers(aVBO_IDs.Length, aVBO_IDs);
            GL.DeleteVertexArrays(aVAO_IDs.Length, aVAO_IDs);
            GL.DeleteBuffers(cubeVBO_IDs.Length, cubeVBO_IDs);
            GL.DeleteVertexArray(cubeVAO_ID);
            GL.DeleteBuffers(pyramidVBO_IDs.Length, pyramidVBO_IDs);
            GL.DeleteVertexArray(pyramidVAO_ID);
            GL.DeleteTexture(mTexture_ID);
            mShader.Delete();
            mTextureShader.Delete();
            base.OnUnload(e);
        }
        /// <summary>
        /// A single static float exposed through a static property. Nothing in this class reads or
        /// writes it.
        /// </summary>
        public class Globals
        {
            private static float _globalthreshold;
            public static float globalThreshold
            {
                get { return _globalthreshold; }
                set { _globalthreshold = value; }
            }
        }
 
    }
}
