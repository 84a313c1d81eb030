using System;
using System.IO;
using OpenTK.Graphics.OpenGL;

namespace Labs.Utility
{
    /// <summary>
    /// A GL program built from one vertex shader file and one fragment shader file.
    /// </summary>
    public class ShaderUtility
    {
        /// <summary>
        /// Kept so Delete can detach and free them.
        /// </summary>
        private int mVertexShaderID;
        private int mFragmentShaderID;

        public int ShaderProgramID { get; private set; }

        /// <summary>
        /// Needs a current GL context. Both shaders compile before the program is created, so a
        /// compile error throws before any link is tried.
        /// </summary>
        public ShaderUtility(string vertexFileName, string fragmentFileName)
        {
            mVertexShaderID = CompileShader(ShaderType.VertexShader, vertexFileName);
            mFragmentShaderID = CompileShader(ShaderType.FragmentShader, fragmentFileName);

            ShaderProgramID = GL.CreateProgram();
            GL.AttachShader(ShaderProgramID, mVertexShaderID);
            GL.AttachShader(ShaderProgramID, mFragmentShaderID);
            GL.LinkProgram(ShaderProgramID);

            int status;
            GL.GetProgram(ShaderProgramID, GetProgramParameterName.LinkStatus, out status);
            if (status == 0)
            {
                throw new ApplicationException("Shader program from " + vertexFileName + " and " + fragmentFileName
                                               + " did not link: " + GL.GetProgramInfoLog(ShaderProgramID));
            }
        }

        private static int CompileShader(ShaderType type, string fileName)
        {
            int shaderID = GL.CreateShader(type);
            // A missing file throws from File.ReadAllText, not as ApplicationException.
            GL.ShaderSource(shaderID, File.ReadAllText(fileName));
            GL.CompileShader(shaderID);

            int status;
            GL.GetShader(shaderID, ShaderParameter.CompileStatus, out status);
            // The info log goes into the message so callers and tests can see the GLSL error text.
            if (status == 0)
            {
                throw new ApplicationException(fileName + " did not compile: " + GL.GetShaderInfoLog(shaderID));
            }
            return shaderID;
        }

        /// <summary>
        /// Frees the program and both of its shaders.
        /// </summary>
        public void Delete()
        {
            // Detaching first lets DeleteShader free each shader now; a shader still attached
            // would only be flagged for deletion.
            GL.DetachShader(ShaderProgramID, mVertexShaderID);
            GL.DetachShader(ShaderProgramID, mFragmentShaderID);
            GL.DeleteShader(mVertexShaderID);
            GL.DeleteShader(mFragmentShaderID);
            GL.DeleteProgram(ShaderProgramID);
        }
    }
}
