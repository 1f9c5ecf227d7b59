// Stand-in for the Seltatia library: the scripts import its namespace but use no member, so it is empty.
namespace Seltatia
{
}
