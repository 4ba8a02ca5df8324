// Stand-in for TextMesh Pro (namespace TMPro), not the package: a text component that holds its
// text and draws nothing.
namespace TMPro
{
    public class TextMeshPro : UnityEngine.Component
    {
        public string text = "";
    }
}
