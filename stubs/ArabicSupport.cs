// Plain stand-in for the ArabicSupport plug-in: the scripts name its namespace and use nothing of it.
namespace ArabicSupport
{
}
