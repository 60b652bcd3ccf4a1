using UnityEngine;

namespace mset{ public enum Corner {TopLeft, TopRight, BottomLeft, BottomRight} }
