/*
 * Declares a delegate for handlers that take one long value and return nothing.
 */
using SelviVio.model;

namespace SelviVio
{
    public delegate void Gonderildi(long gidenid);
}
