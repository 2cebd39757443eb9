// Stand-in for the EZGUI toolkit: the base of its animated sprites.
public class SpriteBase : SpriteRoot
{
}
