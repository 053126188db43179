using System;
using System.Linq;
using DevExpress.XtraEditors;

namespace DevExpress.DXperience.Demos {
    /// <summary>The base of every module the main window lists.</summary>
    public class TutorialControlBase : XtraUserControl {
        /// <summary>True when the module fills the main window's content area with no padding around it.</summary>
        public virtual bool NoGap => false;
        public virtual bool UseEmptyRootPadding => false;
    }

    public static class EnumHelper {
        public static T[] GetValues<T>() => Enum.GetValues(typeof(T)).Cast<T>().ToArray();
    }
}
