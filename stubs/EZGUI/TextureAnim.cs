// Stand-in for the EZGUI toolkit: a sprite animation's frame list (no frames exist here).
public class TextureAnim
{
}
