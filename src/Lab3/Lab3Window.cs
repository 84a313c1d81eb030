#region --- Using Directives ---

using System;

using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using OpenTK.Input;

using Labs.Utility;

#endregion

namespace Labs.Lab3 {
    /// <summary>
    /// Window that draws a gold ground plane, an emerald cylinder and a ruby model under one light.
    /// Its GL objects are created in OnLoad and released in OnUnload.
    /// </summary>
    public class Lab3Window : GameWindow {

        #region --- Fields ---

        // VBO and VAO arrays
        private int[] mVBO_IDs = new int[3];
        /// <summary>
        /// Index 0 is the ground and index 1 the cylinder. In mVBO_IDs, [0] holds ground vertices,
        /// [1] cylinder vertices and [2] cylinder indices.
        /// </summary>
        private int[] mVAO_IDs = new int[2];
        private int[] aVBO_IDs = new int[3];
        /// <summary>
        /// Only index 1 of these arrays is filled and drawn: aVBO_IDs[1] holds the model's vertices
        /// and [2] its indices.
        /// </summary>
        private int[] aVAO_IDs = new int[2];

        // shader and models
        private ShaderUtility mShader;
        private ModelUtility mCylinderModel, mMysteryModel;

        // transformation/view matices
        private Matrix4 mEye, mView, mMysModel, mCylinModel, 
                        mGroundModel;

        #endregion

        #region --- Constructors ---

        public Lab3Window() : base(
            800, 600,                               // window size
            GraphicsMode.Default,                   // default color format - R8G8B8A8, 16-bit depth, 0-bit stencil
            "Lab 3 Lighting and Material Properties",  // Window Title
            GameWindowFlags.Default,                // Window style
            DisplayDevice.Default,                  // Use default monitor for window.
            3, 3,                                   // create an OpenGL 3.3 context
            GraphicsContextFlags.ForwardCompatible  // Pass this flag when creating a 3.0 and higher context to make 
            )                                       // it forward compatible with all features deprecated prior to 3.0     
        {
            // everything done above
        }

        #endregion

        /// <summary>
        /// The program must be installed before any uniform upload, because glUniform* writes to
        /// the program currently in use.
        /// </summary>
        protected override void OnLoad(EventArgs e) {
			// set the background color
            GL.ClearColor(Color4.White);
			// enable depth testing
			GL.Enable( EnableCap.DepthTest );
			// backface culling
			GL.Enable (EnableCap.CullFace);

			// create the shader
            mShader = new ShaderUtility("Lab3/Shaders/vPassThrough.vert", "Lab3/Shaders/fLighting.frag");
            // install the shader
            GL.UseProgram(mShader.ShaderProgramID);
			// get attribute locations

			int vert_attrib = GL.GetAttribLocation( mShader.ShaderProgramID, "vPosition" );
			int normal = GL.GetAttribLocation ( mShader.ShaderProgramID, "vNormal");
		

			// generate our VAO and VBOs
			GL.GenVertexArrays( mVAO_IDs.Length, mVAO_IDs );
			GL.GenBuffers( mVBO_IDs.Length, mVBO_IDs );
			GL.GenVertexArrays(aVAO_IDs.Length, aVAO_IDs);
			GL.GenBuffers(aVBO_IDs.Length, aVBO_IDs);

			// setup our square for the ground
			float[] verts = { 
                -10.0f, 0.0f, -10.0f,   0.0f,  1.0f,  0.0f,
                -10.0f, 0.0f,  10.0f,   0.0f,  1.0f,  0.0f,
                 10.0f, 0.0f,  10.0f,   0.0f,  1.0f,  0.0f,
                 10.0f, 0.0f, -10.0f,   0.0f,  1.0f,  0.0f,};
			
			// bind our square
			GL.BindVertexArray( mVAO_IDs[0] );
			GL.BindBuffer( BufferTarget.ArrayBuffer, mVBO_IDs[0] );
			GL.BufferData<float>( BufferTarget.ArrayBuffer, (IntPtr)(verts.Length*sizeof(float)), 
                verts, BufferUsageHint.StaticDraw );

			int size;
			GL.GetBufferParameter( BufferTarget.ArrayBuffer, BufferParameterName.BufferSize, out size );
			// 4 vertices x 6 floats x 4 bytes = 96 bytes expected. A mismatch means the upload did
			// not complete.
			if( verts.Length * sizeof(float) != size ) {
				throw new ApplicationException( "Vertex data not loaded onto graphics card correctly" );
			}

			GL.EnableVertexAttribArray( vert_attrib );
			// Interleaved layout is 6 floats per vertex, position then normal, so the stride is
			// 24 bytes.
			GL.VertexAttribPointer( vert_attrib, 3, VertexAttribPointerType.Float, false, 24, 0 );

			GL.EnableVertexAttribArray( normal );
			// Normals start after the three position floats, at byte offset 12.
			GL.VertexAttribPointer( normal, 3, VertexAttribPointerType.Float, false, 24, 12 );

			// load up our transformation matrix
			mView = Matrix4.CreateTranslation(1.0f, -2.0f, 1.0f) ;
			int uniform_view = GL.GetUniformLocation( mShader.ShaderProgramID, "uView" ); 
			// true transposes on upload. Every matrix upload in this class passes the same flag,
			// so they must change together.
			GL.UniformMatrix4( uniform_view, true, ref mView );

			// load the model
			mCylinderModel = ModelUtility.LoadModel( @"Utility/Models/cylinder.bin" );

			// bind our model
			GL.BindVertexArray( mVAO_IDs[1] );
			GL.BindBuffer( BufferTarget.ArrayBuffer, mVBO_IDs[1] );
			GL.BufferData<float>( BufferTarget.ArrayBuffer, (IntPtr)(mCylinderModel.Vertices.Length*sizeof(float)), 
                mCylinderModel.Vertices, BufferUsageHint.StaticDraw );
			GL.BindBuffer( BufferTarget.ElementArrayBuffer, mVBO_IDs[2] );
			GL.BufferData<int>( BufferTarget.ElementArrayBuffer, (IntPtr)(mCylinderModel.Indices.Length*sizeof(int)), 
                mCylinderModel.Indices, BufferUsageHint.StaticDraw );

			// verify data was loaded onto graphics card correctly
			GL.GetBufferParameter( BufferTarget.ArrayBuffer, BufferParameterName.BufferSize, out size );
			if( mCylinderModel.Vertices.Length  * sizeof(float) != size ) {
				throw new ApplicationException( "Vertex data not loaded onto graphics card correctly" );
			}
			GL.GetBufferParameter( BufferTarget.ElementArrayBuffer, BufferParameterName.BufferSize, out size );
			if( mCylinderModel.Indices.Length * sizeof(int) != size ) {
				throw new ApplicationException( "Index data not loaded onto graphics card correctly" );
			}
			
			// note: we bind the EBO here when we bound our VAO (as the VAO is maintaining the binding), 
			// so we don't have to explicitly bind the EBO anywhere else
			GL.EnableVertexAttribArray( vert_attrib );
			// Same 24-byte stride and 12-byte normal offset as the ground. The model files must
			// use this interleaving.
			GL.VertexAttribPointer( vert_attrib, 3, VertexAttribPointerType.Float, false, 24, 0 );

			GL.EnableVertexAttribArray(normal);
			GL.VertexAttribPointer(normal, 3, VertexAttribPointerType.Float, false, 24, 12);

			// Unbinding keeps later buffer binds from being recorded into the cylinder's VAO.
			GL.BindVertexArray( 0 );

            // load the model
            mMysteryModel = ModelUtility.LoadModel(@"Utility/Models/model.bin");

            // bind our model
            GL.BindVertexArray(aVAO_IDs[1]);
            GL.BindBuffer(BufferTarget.ArrayBuffer, aVBO_IDs[1]);
            GL.BufferData<float>(BufferTarget.ArrayBuffer, (IntPtr)(mMysteryModel.Vertices.Length * sizeof(float)),
                mMysteryModel.Vertices, BufferUsageHint.StaticDraw);
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, aVBO_IDs[2]);
            GL.BufferData<int>(BufferTarget.ElementArrayBuffer, (IntPtr)(mMysteryModel.Indices.Length * sizeof(int)),
                mMysteryModel.Indices, BufferUsageHint.StaticDraw);

            // verify data was loaded onto graphics card correctly
            GL.GetBufferParameter(BufferTarget.ArrayBuffer, BufferParameterName.BufferSize, out size);
            if (mMysteryModel.Vertices.Length * sizeof(float) != size) {
                throw new ApplicationException("Vertex data not loaded onto graphics card correctly");
            }
            GL.GetBufferParameter(BufferTarget.ElementArrayBuffer, BufferParameterName.BufferSize, out size);
            if (mMysteryModel.Indices.Length * sizeof(int) != size) {
                throw new ApplicationException("Index data not loaded onto graphics card correctly");
            }

            // note: we bind the EBO here when we bound our VAO (as the VAO is maintaining the binding), 
            // so we don't have to explicitly bind the EBO anywhere else
            GL.EnableVertexAttribArray(vert_attrib);
            GL.VertexAttribPointer(vert_attrib, 3, VertexAttribPointerType.Float, false, 24, 0);

            GL.EnableVertexAttribArray(normal);
            GL.VertexAttribPointer(normal, 3, VertexAttribPointerType.Float, false, 24, 12);

            // Unbinding here stops later ElementArrayBuffer binds from replacing this VAO's index
            // buffer.
            GL.BindVertexArray(0);

			mEye = Matrix4.CreateTranslation (1.0f, -2.5f, 2.0f);
			int uniform_eye = GL.GetUniformLocation ( mShader.ShaderProgramID, "uEyePosition" );
			GL.UniformMatrix4 ( uniform_eye, true, ref mEye );

			mGroundModel = Matrix4.CreateTranslation (0.0f, 0.0f, -5.0f);
			mCylinModel = Matrix4.CreateTranslation (0.0f, 1.0f, -5.0f);
			mMysModel = Matrix4.CreateTranslation (-0.2f, 2.0f, -4.85f);

			// This uploads a vec4 to uEyePosition, so it must run after the upload above for its
			// value to be the one kept.
			setEyePosition ();
			base.OnLoad(e);
        }

		private void setEyePosition () {
			// for setting the view's position at the top

			// load up our eye position
			int uniform_eyePosition = GL.GetUniformLocation ( mShader.ShaderProgramID, "uEyePosition");
			// With the initial view translation (1, -2, 1), this point becomes (2, -1, 2, 1).
			Vector4 eye = new Vector4( 1.0f, 1.0f, 1.0f, 1.0f);
			// apply the transformations in the view matrix
			eye = Vector4.Transform(eye, mView );
			// save to the uniform
			GL.Uniform4(uniform_eyePosition, eye );
		}

		private void updateEyePosition () {
			// for setting the view's position back to normal
			// load up our eye position
			int uniform_eyePosition = GL.GetUniformLocation ( mShader.ShaderProgramID, "uEyePosition");
			Vector4 eye = new Vector4( 0.0f, 1.0f, -8.5f, 1.0f);
			// apply the transformations in the view matrix

			eye = Vector4.Transform(eye, mView);

			// save to the uniform
			GL.Uniform4(uniform_eyePosition, eye );
		
		}

		/// <summary>
		/// Runs every frame so the light is re-expressed through the current mView. It therefore
		/// stays put in the world while the camera moves. With the initial view, (3, 3, -8.5)
		/// becomes (4, 1, -7.5).
		/// </summary>
		private void FragLight() {
			int uniform_lightPosition = GL.GetUniformLocation ( mShader.ShaderProgramID, "uLight.Position") ;
			// set the position for our light	- Light Position
			Vector4 light_position = new Vector4 ( 3.0f, 3.0f, -8.5f, 1.0f );
			// apply the veiw transformations
			light_position = Vector4.Transform( light_position, mView );
			// save it in the uniform
			GL.Uniform4( uniform_lightPosition, light_position );

			// set the Ambient light - Ambient Light
			int uniform_ambientlight = GL.GetUniformLocation ( mShader.ShaderProgramID, "uLight.AmbientLight");
			Vector3 ambient_light = new Vector3 ( 0.35f, 0.35f, 0.35f );
			GL.Uniform3( uniform_ambientlight, ambient_light );

			// set the Diffuse light - Diffuse Light
			int uniform_diffuselight = GL.GetUniformLocation ( mShader.ShaderProgramID, "uLight.DiffuseLight");
			Vector3 diffuse_light = new Vector3 ( 1.0f, 1.0f, 1.0f );
			GL.Uniform3( uniform_diffuselight, diffuse_light );

			// set the Specular light - Specular Light
			int uniform_specularlight = GL.GetUniformLocation ( mShader.ShaderProgramID, "uLight.SpecularLight");
			Vector3 specular_light = new Vector3 ( 0.8f, 0.8f, 0.8f );
			GL.Uniform3( uniform_specularlight, specular_light );
		}

		/// <summary>
		/// Each material method overwrites the same four uMaterial uniforms. It must be called
		/// after the previous draw and before the draw it is meant for.
		/// </summary>
		private void rubyMaterial() {
			// set Ambient Reflectivity
			int uniform_ambientreflect = GL.GetUniformLocation ( mShader.ShaderProgramID, "uMaterial.AmbientReflectivity");
			Vector3 ambient_reflectivity = new Vector3 ( 0.1745f, 0.01175f, 0.01175f );
			GL.Uniform3( uniform_ambientreflect, ambient_reflectivity );

			//set Diffuse Reflectivity
			int uniform_diffusereflect = GL.GetUniformLocation ( mShader.ShaderProgramID, "uMaterial.DiffuseReflectivity");
			Vector3 diffuse_reflectivity = new Vector3 ( 0.61424f, 0.04136f, 0.04136f );
			GL.Uniform3( uniform_diffusereflect, diffuse_reflectivity );

			//set Specular Reflectivity
			int uniform_specularreflect = GL.GetUniformLocation ( mShader.ShaderProgramID, "uMaterial.SpecularReflectivity");
			Vector3 specular_reflectivity = new Vector3 ( 0.727811f, 0.626959f, 0.626959f );
			GL.Uniform3( uniform_specularreflect, specular_reflectivity );

			//set Shininess
			int uniform_shinyness = GL.GetUniformLocation ( mShader.ShaderProgramID, "uMaterial.Shininess");
			float shine = 0.6f;
			// The 0..1 shininess factor is scaled by 128: 0.6 x 128 = 76.8.
			shine *= 128;
			GL.Uniform1( uniform_shinyness, shine );
		}

		private void emeraldMaterial() {
			// set Ambient Reflectivity
			int uniform_ambientreflect = GL.GetUniformLocation ( mShader.ShaderProgramID, "uMaterial.AmbientReflectivity");
			Vector3 ambient_reflectivity = new Vector3 ( 0.0215f, 0.1745f, 0.0215f );
			GL.Uniform3( uniform_ambientreflect, ambient_reflectivity );

			//set Diffuse Reflectivity
			int uniform_diffusereflect = GL.GetUniformLocation ( mShader.ShaderProgramID, "uMaterial.DiffuseReflectivity");
			Vector3 diffuse_reflectivity = new Vector3 ( 0.07568f, 0.61424f, 0.07568f );
			GL.Uniform3( uniform_diffusereflect, diffuse_reflectivity );

			//set Specular Reflectivity
			int uniform_specularreflect = GL.GetUniformLocation ( mShader.ShaderProgramID, "uMaterial.SpecularReflectivity");
			Vector3 specular_reflectivity = new Vector3 ( 0.633f, 0.727811f, 0.633f );
			GL.Uniform3( uniform_specularreflect, specular_reflectivity );

			//set Shininess
			int uniform_shinyness = GL.GetUniformLocation ( mShader.ShaderProgramID, "uMaterial.Shininess");
			float shine = 0.6f;
			shine *= 128;
			GL.Uniform1( uniform_shinyness, shine );
		}

		private void goldMaterial() {
			// set Ambient Reflectivity
			int uniform_ambientreflect = GL.GetUniformLocation ( mShader.ShaderProgramID, "uMaterial.AmbientReflectivity");
			Vector3 ambient_reflectivity = new Vector3 ( 0.24725f, 0.1995f, 0.0745f );
			GL.Uniform3( uniform_ambientreflect, ambient_reflectivity );

			//set Diffuse Reflectivity
			int uniform_diffusereflect = GL.GetUniformLocation ( mShader.ShaderProgramID, "uMaterial.DiffuseReflectivity");
			Vector3 diffuse_reflectivity = new Vector3 ( 0.75164f, 0.60648f, 0.22648f );
			GL.Uniform3( uniform_diffusereflect, diffuse_reflectivity );

			//set Specular Reflectivity
			int uniform_specularreflect = GL.GetUniformLocation ( mShader.ShaderProgramID, "uMaterial.SpecularReflectivity");
			Vector3 specular_reflectivity = new Vector3 ( 0.628281f, 0.555802f, 0.366065f );
			GL.Uniform3( uniform_specularreflect, specular_reflectivity );

			//set Shininess
			int uniform_shinyness = GL.GetUniformLocation ( mShader.ShaderProgramID, "uMaterial.Shininess");
			float shine = 0.4f;
			// 0.4 x 128 = 51.2, a broader highlight than ruby or emerald.
			shine *= 128;
			GL.Uniform1( uniform_shinyness, shine );
		}

        protected override void OnResize(EventArgs e) {
            base.OnResize(e);
            GL.Viewport(ClientRectangle);

            // mShader is only created in OnLoad, so before that there is no program to receive the
            // projection.
            if (mShader != null) {
                // projection transformation matrix
                int uniform_projection = GL.GetUniformLocation(mShader.ShaderProgramID, "uProjection");
                // A vertical FOV of 1 radian is about 57.3 degrees. At 800x600 the aspect is 1.33.
                // Geometry outside 0.5..25 units from the camera is clipped.
                Matrix4 projMatrix = Matrix4.CreatePerspectiveFieldOfView(
                    1.0f,                                                           // vertical FOV
                    (float)ClientRectangle.Width / ClientRectangle.Height,          // aspect ratio
                    0.5f,                                                           // near distance
                    25.0f                                                            // far distance
                    );
                GL.UniformMatrix4(uniform_projection, true, ref projMatrix);
            }
        }

        /// <summary>
        /// Each key changes one matrix by a fixed step. View changes are uploaded at once. Model
        /// matrices are only uploaded when the next frame is drawn.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e) {
            base.OnKeyPress(e);
            // make adjustments on key presses
            if (e.KeyChar == 'w') {
                // translate the view matrix
                mView *= Matrix4.CreateTranslation(0.0f, 0.0f, 0.05f);
                // Post-multiplying applies the step after the existing view, so moves and turns
                // are relative to the camera. One press is 0.05 units or 0.025 radians (about 1.4
                // degrees).
                int uniform_view = GL.GetUniformLocation(mShader.ShaderProgramID, "uView");
                GL.UniformMatrix4(uniform_view, true, ref mView);
            }
            if (e.KeyChar == 's') {
                // translate the view matrix
                mView *= Matrix4.CreateTranslation(0.0f, 0.0f, -0.05f);
                int uniform_view = GL.GetUniformLocation(mShader.ShaderProgramID, "uView");
                GL.UniformMatrix4(uniform_view, true, ref mView);
            }
            if (e.KeyChar == 'a') {
                // translate the view matrix
                mView *= Matrix4.CreateTranslation(0.05f, 0.0f, 0.0f);
                int uniform_view = GL.GetUniformLocation(mShader.ShaderProgramID, "uView");
                GL.UniformMatrix4(uniform_view, true, ref mView);
            }
            if (e.KeyChar == 'd') {
                // translate the view matrix
                mView *= Matrix4.CreateTranslation(-0.05f, 0.0f, 0.0f);
                int uniform_view = GL.GetUniformLocation(mShader.ShaderProgramID, "uView");
                GL.UniformMatrix4(uniform_view, true, ref mView);
            }
            if (e.KeyChar == 'q') {
                // rotate the view matrix
                mView *= Matrix4.CreateRotationY(0.025f);
                int uniform_view = GL.GetUniformLocation(mShader.ShaderProgramID, "uView");
                GL.UniformMatrix4(uniform_view, true, ref mView);
            }
            if (e.KeyChar == 'e') {
                // rotate the view matrix
                mView *= Matrix4.CreateRotationY(-0.025f);
                int uniform_view = GL.GetUniformLocation(mShader.ShaderProgramID, "uView");
                GL.UniformMatrix4(uniform_view, true, ref mView);
            }
            if (e.KeyChar == 'z') {
                // rotate the ground model
				Vector3 translation = mGroundModel.ExtractTranslation ();
				Matrix4 back = Matrix4.CreateTranslation (translation);
				Matrix4 forward = Matrix4.CreateTranslation (-translation);

				// Applied left to right: move the ground's origin to the world origin, rotate
				// about Y, then move it back. This turns the ground in place instead of swinging
				// it around the world origin.
				mGroundModel = mGroundModel * forward * Matrix4.CreateRotationY(-0.025f) * back;
            }
            if (e.KeyChar == 'x') {
                // rotate the ground model
				Vector3 translation = mGroundModel.ExtractTranslation();
				Matrix4 back = Matrix4.CreateTranslation(translation);
				Matrix4 forward = Matrix4.CreateTranslation(-translation);

				mGroundModel = mGroundModel * forward * Matrix4.CreateRotationY(0.025f) * back;
            }
            if (e.KeyChar == 'c') {
                // rotate the cylinder model
				Vector3 translation = mCylinModel.ExtractTranslation();
				Matrix4 back = Matrix4.CreateTranslation(translation);
				Matrix4 forward = Matrix4.CreateTranslation(-translation);

				mCylinModel = mCylinModel * forward * Matrix4.CreateRotationY(-0.025f) * back;
            }
            if (e.KeyChar == 'v') {
                // rotate the cylinder model
				Vector3 translation = mCylinModel.ExtractTranslation();
				Matrix4 back = Matrix4.CreateTranslation(translation);
				Matrix4 forward = Matrix4.CreateTranslation(-translation);

				mCylinModel = mCylinModel * forward * Matrix4.CreateRotationY(0.025f) * back;
            }
            if (e.KeyChar == 'b') {
                // rotate the mystery model
				// Pre-multiplying rotates the model about its own local Y axis before its
				// translation, by 0.5 radians per press.
				mMysModel = Matrix4.CreateRotationY(0.5f) * mMysModel;

            }
        }

        protected override void OnRenderFrame(FrameEventArgs e) {
            base.OnRenderFrame(e);

            GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);

			// set the light properties
			FragLight();

            // draw the model
            // set the uniform and draw the square (with 4 vertices)
            int uniform_model = GL.GetUniformLocation(mShader.ShaderProgramID, "uModel");
            GL.UniformMatrix4(uniform_model, true, ref mGroundModel);
			goldMaterial ();

            GL.BindVertexArray(mVAO_IDs[0]);
            // The four ground vertices are drawn in their stored order as one triangle fan.
            GL.DrawArrays(PrimitiveType.TriangleFan, 0, 4);

			//for the cylinder and sphere
			Matrix4 innerCS = mCylinModel * mGroundModel;
			uniform_model = GL.GetUniformLocation(mShader.ShaderProgramID, "uModel");
			// The cylinder's matrix is applied before the ground's, so the cylinder follows the
			// ground's rotation. Before any rotation its origin lands at (0, 1, -5) + (0, 0, -5) =
			// (0, 1, -10).
			GL.UniformMatrix4(uniform_model, true, ref innerCS);
			emeraldMaterial();

			GL.BindVertexArray(mVAO_IDs[1]);
			// The count is the number of indices, not triangles. The cylinder's index buffer is
			// supplied by its VAO.
			GL.DrawElements(PrimitiveType.Triangles, mCylinderModel.Indices.Length, DrawElementsType.UnsignedInt, 0);

			// setup a matrix that gives spins on the sphere connected to the cylinder
			Matrix4 secondModel = Matrix4.CreateRotationY(42.0f) * mMysModel * mCylinModel * Matrix4.CreateTranslation(-mGroundModel.ExtractTranslation()) * mGroundModel;
			uniform_model = GL.GetUniformLocation(mShader.ShaderProgramID, "uModel");
			// A fixed 42-radian Y rotation, then mMysModel, then the cylinder's matrix. These
			// already hold the ground's offset, so only the ground's turn about its centre is
			// added, and 'z'/'x' carry this model round with the cylinder. Before any key press
			// its origin is at (-0.2, 3, -9.85).
			GL.UniformMatrix4(uniform_model, true, ref secondModel);

			rubyMaterial();

			// draw the sphere
			GL.BindVertexArray(aVAO_IDs[1]);
			GL.DrawElements(PrimitiveType.Triangles, mMysteryModel.Indices.Length, DrawElementsType.UnsignedInt, 0);

			// or unbind so that some other function doesn't do something crazy to our VAO
			GL.BindVertexArray(0);

            SwapBuffers();
        }

        protected override void OnUnload(EventArgs e) {
            // unbind any VBOs that might still be bound
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
            // Unbinding first means no VAO or buffer binding still refers to the objects deleted
            // below.
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, 0);
            GL.BindVertexArray(0);

			GL.DeleteBuffers( mVBO_IDs.Length, mVBO_IDs );
			GL.DeleteVertexArrays( mVAO_IDs.Length, mVAO_IDs );
			GL.DeleteBuffers(aVBO_IDs.Length, aVBO_IDs);
			GL.DeleteVertexArrays(aVAO_IDs.Length, aVAO_IDs);

            // Deleted after the buffers and VAOs, and before base.OnUnload, while the context
            // still exists.
            mShader.Delete();
            base.OnUnload(e);
        }
    }
}
