/*
 * Defines lesson kinds and the two interfaces through which tickets and theory chapters expose
 * their questions or articles as one uniform list of sub-items.
 */
using System.Collections.Generic;
using System;

namespace SharedRalviDor
{
    /// <summary>
    /// Undefined is 0, the value of any unassigned LessonKind.
    /// </summary>
    public enum LessonKind
    {
        Undefined,
        Test,
        Theory
    }

    public interface ILessonItemContract
    {
        IEnumerable<ILessonSubItemContract> SubItems { get; }
    }

    public interface ILessonSubItemContract
    {
        byte[] Image { get; set; }
        byte[] BigImage { get; set; }
        int BlockNum { get; }
        bool IsUserCommited { get; }
        bool IsCorrectAnswered { get; }
        String MainText { get; }
        String AdditionalText { get; }
        ILessonItemContract LessonItem { get; }
    }
}
