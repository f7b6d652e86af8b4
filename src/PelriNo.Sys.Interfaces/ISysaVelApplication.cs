/*
 * A one-method contract to resize a template object to a width and height, with a center flag.
 */
namespace PelriNo.Sys.Interfaces
{
    public interface ISysaVelApplication
    {
        void Resize(object template, int width, int height, bool center);
    }
}
