/*
 * Plain record of job details. from fills a new record by copying four native strings, in the
 * order version, name, comment, surveyor, from fixed byte offsets 16, 20, 24 and 28 of a native
 * job info.
 */
using layer; 
using belleno_text;
using belleno; 
using belleno.ie;

namespace icm 
{
    public sealed class JobInfo
    {
        private string version_;
        private string name_;         // job name 
        private string comment_;      // job comment
        private string surveyor_;     // surveyor name
        
        public static string ProductName
        {
            get { return "SelvaTro ICM handler"; }
        }
        public static string ProductDesctiption
        {
            get { return "SelvaTro ICM Handler"; }
        }
        
        public string FileVersion 
        {
            get { return version_;}
            set { version_ = value; }
        }
        public string JobName 
        {
            get { return name_;}
            set { name_ = value; }

        }
        public string JobDescription 
        {
            get { return comment_;}
            set { comment_ = value; }
        }
        public string SurveyorName 
        {
            get { return surveyor_;}
            set { surveyor_ = value; }
        }

        unsafe public static JobInfo from(DexJobInfo* info)
        {
            JobInfo reVal = new JobInfo();
            // These offsets must match the native struct layout exactly; each field is read as a
            // native string and converted to a managed string.
            reVal.version_  = ((AEChars*)((byte*)info + 16))->toGCString();
            reVal.name_     = ((AEChars*)((byte*)info + 20))->toGCString();
            reVal.comment_  = ((AEChars*)((byte*)info + 24))->toGCString();
            reVal.surveyor_ = ((AEChars*)((byte*)info + 28))->toGCString();
            return reVal;
        }

        /// <summary>
        /// Every field starts null until it is set through its property or by from.
        /// </summary>
        public JobInfo() {
            version_  = null; 
            name_     = null;
            comment_  = null;
            surveyor_ = null;
        }
    };
}
