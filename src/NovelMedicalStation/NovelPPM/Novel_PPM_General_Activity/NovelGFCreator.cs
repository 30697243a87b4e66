/*
 * Name-based factory for the activity class: GFClassList reports the single class name it
 * supports, and CreateObject turns that exact name into a new NovelPPMGeneralActivity.
 */
using NovelGeneralCreatorNS;
using NovelPPMGeneralActivityNS.Activity;


namespace NovelPPMGeneralActivityNS
{
    public class NovelGFCreator : INovelGeneralCreator
    {
        private string[] SupportClassNames = new string[] { "NovelPPMGeneralActivity"  };

        public string[] GFClassList
        {
            get
            {
                return SupportClassNames;
            }

            // Assignments are discarded, so the list always holds just the one built-in name.
            set
            {
         
            }
        }

        //Remark 构造含有参数的活件对象
        public object CreateObject(string strClassName)
        {
            object pRes = null;
            // Matching is exact and case-sensitive; any other name, null included, matches no case
            // and returns null.
            switch (strClassName)
            {
                case "NovelPPMGeneralActivity":
                    pRes = new NovelPPMGeneralActivity();
                    break;
            }
            return pRes;
        }
    }
}
