// Stand-in for the SimpleJSON library: the scripts import its namespace but use no member, so it is empty.
namespace SimpleJSON
{
}
