/*
 * Models theory content: a chapter holding articles, and the articles themselves. Both go through
 * the lesson interfaces, so theory can be handled like a ticket's questions. Articles answer the
 * question-oriented members with fixed values: block 0, never committed, always correct.
 * ContentCategoriesEx turns a content category into a flag.
 */
using System.Runtime.Serialization;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SharedRalviDor
{
    [DataContract]
    public enum ContentCategories
    {
        [EnumMember]Standart,
        [EnumMember]User_Generated
    }

    public static class ContentCategoriesEx
    {
        public static bool ToBoolean(this ContentCategories cat)
        {
            // Only Standart maps to true; User_Generated and any other value give false.
            return cat == ContentCategories.Standart;
        }
    }

    [DataContract]
    public class TheoryChapterContract : ILessonItemContract
    {
        [DataMember]
        public ContentCategories TheoryKind { get; set; }

        [DataMember]
        public ObservableCollection<TheoryArticleContract> Articles { get; set; }

        public TheoryChapterContract()
        {
            // DataContractSerializer skips constructors, so a deserialized chapter gets Articles
            // only from the message, not this empty collection.
            Articles = new ObservableCollection<TheoryArticleContract>();
        }

        public System.Collections.Generic.IEnumerable<ILessonSubItemContract> SubItems
        {
            get
            {
                // Returned directly through IEnumerable<T> covariance. Callers see the live
                // collection, so articles added later appear in it.
                return Articles;
            }
        }
    }

    [DataContract]
    public class TheoryArticleContract : INotifyPropertyChanged, ILessonSubItemContract
    {
        [DataMember]
        public Guid ID { get; set; }

        [DataMember]
        public String Title { get; set; }

        [DataMember]
        public String Text { get; set; }

        [DataMember]
        public Boolean IsViewNow { get; set; }

        [DataMember]
        public byte[] Image { get; set; }

        [DataMember]
        public byte[] BigImage { get; set; }

        [DataMember]
        public String ChapterName { get; set; }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        private void ExecutePropertyChanged(String prop)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        public void UpdateState()
        {
            // Same exclusion as in QuestionContract: every public property except the two image
            // arrays is announced. Contains here is the LINQ extension on arrays.
            string[] exceptionProperty = new string[] { "Image", "BigImage" };
            foreach (System.Reflection.PropertyInfo pi in this.GetType().GetProperties())
            {
                if (!exceptionProperty.Contains(pi.Name))
                {
                    ExecutePropertyChanged(pi.Name);
                }
            }
        }
        #endregion

        #region ILessonSubItemContract Members


        public int BlockNum
        {
            get { return 0; }
        }

        public bool IsUserCommited
        {
            get { return false; }
        }

        /// <summary>
        /// Constant true, whatever the user did with the article, just as IsUserCommited is
        /// constant false.
        /// </summary>
        public bool IsCorrectAnswered
        {
            get { return true; }
        }

        #endregion


        /// <summary>
        /// Text is the main text and Title the additional one, whereas QuestionContract returns
        /// QuestionText for both.
        /// </summary>
        public string MainText
        {
            get { return Text; }
        }

        public string AdditionalText
        {
            get { return Title; }
        }

        public ILessonItemContract LessonItem
        {
            get { return null; }
        }
    }
}
