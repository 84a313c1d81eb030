#version 330

// Matrices arrive transposed (row-vector convention), so vectors multiply from the left.
uniform mat4 uModel;
uniform mat4 uView;
uniform mat4 uProjection;

in vec3 vPosition;
in vec3 vNormal;

// Surface position and normal in eye space, where the light and eye positions are given.
out vec4 oSurfacePosition;
out vec3 oNormal;

void main()
{
    oSurfacePosition = vec4(vPosition, 1) * uModel * uView;
    oNormal = vNormal * transpose(inverse(mat3(uModel * uView)));
    gl_Position = oSurfacePosition * uProjection;
}
