#version 330

struct LightProperties
{
    vec4 Position;
    vec3 AmbientLight;
    vec3 DiffuseLight;
    vec3 SpecularLight;
};

struct MaterialProperties
{
    vec3 AmbientReflectivity;
    vec3 DiffuseReflectivity;
    vec3 SpecularReflectivity;
    float Shininess;
};

uniform LightProperties uLight;
uniform MaterialProperties uMaterial;
uniform vec4 uEyePosition;

in vec4 oSurfacePosition;
in vec3 oNormal;

out vec4 FragColour;

// Phong lighting for one point light, per fragment, in eye space.
void main()
{
    vec3 normal = normalize(oNormal);
    vec3 lightDirection = normalize(uLight.Position.xyz - oSurfacePosition.xyz);
    vec3 eyeDirection = normalize(uEyePosition.xyz - oSurfacePosition.xyz);
    vec3 reflectedDirection = reflect(-lightDirection, normal);

    float diffuseFactor = max(dot(normal, lightDirection), 0);
    float specularFactor = pow(max(dot(reflectedDirection, eyeDirection), 0), uMaterial.Shininess);

    FragColour = vec4(uLight.AmbientLight * uMaterial.AmbientReflectivity
                      + uLight.DiffuseLight * uMaterial.DiffuseReflectivity * diffuseFactor
                      + uLight.SpecularLight * uMaterial.SpecularReflectivity * specularFactor, 1);
}
