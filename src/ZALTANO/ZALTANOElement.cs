using UnityEngine;

namespace ZALTANO {
    /// <summary>
    /// A ZALTANOComponent with a per-frame hook that subclasses override and chain with
    /// base.Update().
    /// </summary>
    public class ZALTANOElement : ZALTANOComponent {

        protected virtual void Update() {

        }
    }
}
