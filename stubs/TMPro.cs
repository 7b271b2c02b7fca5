// Stand-in for TextMesh Pro (TMPro): JackPotItem only says `using TMPro;` and uses none of it. A
// namespace reaches other assemblies only through a type in it, hence the empty class.
namespace TMPro
{
    class TMP_Text
    {
    }
}
