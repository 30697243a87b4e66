/*
 * Declares an empty public class with no fields, properties or methods.
 */
namespace NovelPPMGeneralActitity.Tools
{
    public class CStandby
    {
    }
}
