/*
 * Camera box look: a fixed value, or a transition between two values over Duration seconds, one
 * second by default.
 */
namespace UiKit.CamBox
{
    public class CamBoxState
    {
        public enum CamBoxEnum {
            Cubemap,
            Black,
            Clear,
        };

        public class StableState : CamBoxState
        {
            public CamBoxEnum Value;
        }
        
        public class TransactionState : CamBoxState
        {
            public CamBoxEnum From;
            public CamBoxEnum To;
            public float Duration = 1f;
        }
    }
}
