// Stand-in for TextMeshPro (not TextMeshPro): the game's scripts only name its namespace.
namespace TMPro {
}
