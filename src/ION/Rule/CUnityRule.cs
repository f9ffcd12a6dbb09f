/*
 * Converts points between Unity's Vector3, ION.Math.CPoint3d and POINT_3D<float> by copying the
 * three components. It also maps a screen pixel position to NGUI UI coordinates. The Vector3
 * overloads of ConvertVector differ only by parameter type, so the argument type selects the
 * direction of conversion.
 */
using UnityEngine;

namespace ION.Rule {
    public class CUnityRule {
        /// <summary>
        /// Unity engine Vector3
        /// </summary>
        public static Vector3 ConvertVector(ION.Math.CPoint3d sourcePoint) {
            return new Vector3(sourcePoint.X, sourcePoint.Y, sourcePoint.Z);
        }

        /// <summary>
        /// Unity engine Vector3
        /// </summary>
        public static void ConvertVector(Vector3 sourcePoint,
                                         out ION.Math.CPoint3d outPoint) {
            outPoint = new ION.Math.CPoint3d(sourcePoint.x, sourcePoint.y, sourcePoint.z);
        }

        public static ION.Math.CPoint3d ConvertVector(Vector3 sourcePoint) {
            return new ION.Math.CPoint3d(sourcePoint.x, sourcePoint.y, sourcePoint.z);
        }

        public static void ConvertVector3d(Vector3 sourcePoint,
                                           out POINT_3D<float> outPoint) {
            // POINT_3D<float> has its fields set after construction, so the out form and the
            // returning form give equal values.
            outPoint = new POINT_3D<float>();
            outPoint.x = sourcePoint.x;
            outPoint.y = sourcePoint.y;
            outPoint.z = sourcePoint.z;
        }

        public static POINT_3D<float> ConvertVector3d(Vector3 sourcePoint) {
            return new POINT_3D<float>() { x = sourcePoint.x, y = sourcePoint.y, z = sourcePoint.z };
        }

        public static Vector3 ConvertVector3d(POINT_3D<float> sourcePoint) {
            return new Vector3(sourcePoint.x, sourcePoint.y, sourcePoint.z);
        }

        public static Vector3 ConvertVector3d(ION.Math.CPoint3d sourcePoint) {
            return new Vector3(sourcePoint.X, sourcePoint.Y, sourcePoint.Z);
        }

        /// <summary>
        /// A screen point (pixels, origin bottom left) as a position under the NGUI root: origin
        /// at the screen's centre, scaled so the screen is SCREEN_BASE_HEIGHT high.
        /// </summary>
        public static void Convert_ScreenCoordToUIPos(Vector3 vScreenPos, out Vector3 vUIPos) {
            // The screen centre always maps to (0, 0, 0). On a 1136×640 screen, pixel (568, 320)
            // is that centre, and pixel (1136, 320) lands 568·fRatio to its right. z is always 0.
            float fRatio = CScreenRule.SCREEN_BASE_HEIGHT / Screen.height;
            vUIPos = new Vector3((vScreenPos.x - Screen.width * 0.5f) * fRatio, (vScreenPos.y - Screen.height * 0.5f) * fRatio, 0.0f);
        }
    }

}
