// Plain stand-in for the Prime31 plug-in: the scripts name its namespace and use nothing of it.
namespace Prime31
{
}
