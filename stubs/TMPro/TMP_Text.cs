// Stand-in for TextMeshPro, holding only what the game calls: a text that is not drawn.
namespace TMPro
{
    public class TMP_Text : UnityEngine.MonoBehaviour
    {
        public string text = "";
    }
}
