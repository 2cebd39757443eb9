// Stand-in for the EZGUI toolkit: a sprite of one texture.
public class SimpleSprite : SpriteRoot
{
}
