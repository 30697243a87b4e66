/*
 * Exposes one method that returns a new NovelGFCreator each time it is called.
 */
using NovelGeneralCreatorNS;
using NovelPPMGeneralActivityNS;

namespace NovelGeneralFactoryNS
{
    public class DllMain
    {
        public INovelGeneralCreator CreateGFCreator()
        {
            return new NovelGFCreator();
        }
    }
}
