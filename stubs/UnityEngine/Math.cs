// Stand-in for the Unity engine's vector, rotation and Mathf types: the members that src/ calls.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2( float inf_x, float inf_y )
        {
            x = inf_x;
            y = inf_y;
        }

        public static Vector2 zero => new Vector2( 0.0f, 0.0f );
        public float sqrMagnitude => x * x + y * y;

        public void Normalize()
        {
            float f_fMag = (float)Math.Sqrt( sqrMagnitude );
            this = f_fMag > Mathf._DEF_NORMALIZE_MIN ? this * ( 1.0f / f_fMag ) : zero;
        }

        public static Vector2 operator +( Vector2 inv_a, Vector2 inv_b ) => new Vector2( inv_a.x + inv_b.x, inv_a.y + inv_b.y );
        public static Vector2 operator -( Vector2 inv_a, Vector2 inv_b ) => new Vector2( inv_a.x - inv_b.x, inv_a.y - inv_b.y );
        public static Vector2 operator *( Vector2 inv_v, float inf_d ) => new Vector2( inv_v.x * inf_d, inv_v.y * inf_d );
        public static implicit operator Vector3( Vector2 inv_v ) => new Vector3( inv_v.x, inv_v.y, 0.0f );
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3( float inf_x, float inf_y, float inf_z )
        {
            x = inf_x;
            y = inf_y;
            z = inf_z;
        }

        public static Vector3 zero => new Vector3( 0.0f, 0.0f, 0.0f );
        public static Vector3 up => new Vector3( 0.0f, 1.0f, 0.0f );

        public Vector3 normalized
        {
            get
            {
                float f_fMag = (float)Math.Sqrt( x * x + y * y + z * z );
                return f_fMag > Mathf._DEF_NORMALIZE_MIN ? this * ( 1.0f / f_fMag ) : zero;
            }
        }

        public static Vector3 Cross( Vector3 inv_a, Vector3 inv_b )
        {
            return new Vector3( inv_a.y * inv_b.z - inv_a.z * inv_b.y, inv_a.z * inv_b.x - inv_a.x * inv_b.z, inv_a.x * inv_b.y - inv_a.y * inv_b.x );
        }

        public static Vector3 operator +( Vector3 inv_a, Vector3 inv_b ) => new Vector3( inv_a.x + inv_b.x, inv_a.y + inv_b.y, inv_a.z + inv_b.z );
        public static Vector3 operator -( Vector3 inv_a, Vector3 inv_b ) => new Vector3( inv_a.x - inv_b.x, inv_a.y - inv_b.y, inv_a.z - inv_b.z );
        public static Vector3 operator *( Vector3 inv_v, float inf_d ) => new Vector3( inv_v.x * inf_d, inv_v.y * inf_d, inv_v.z * inf_d );
        public static Vector3 operator *( float inf_d, Vector3 inv_v ) => inv_v * inf_d;

        public override string ToString()
        {
            return string.Format( CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z );
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion( float inf_x, float inf_y, float inf_z, float inf_w )
        {
            x = inf_x;
            y = inf_y;
            z = inf_z;
            w = inf_w;
        }

        /// <summary>
        /// Degrees, applied about z, then x, then y.
        /// </summary>
        public static Quaternion Euler( float inf_x, float inf_y, float inf_z )
        {
            float f_fHalf = 0.5f / Mathf._DEF_RAD2DEG;
            Quaternion f_qX = new Quaternion( (float)Math.Sin( inf_x * f_fHalf ), 0.0f, 0.0f, (float)Math.Cos( inf_x * f_fHalf ) );
            Quaternion f_qY = new Quaternion( 0.0f, (float)Math.Sin( inf_y * f_fHalf ), 0.0f, (float)Math.Cos( inf_y * f_fHalf ) );
            Quaternion f_qZ = new Quaternion( 0.0f, 0.0f, (float)Math.Sin( inf_z * f_fHalf ), (float)Math.Cos( inf_z * f_fHalf ) );
            return f_qY * f_qX * f_qZ;
        }

        internal Quaternion _Inverse() => new Quaternion( -x, -y, -z, w );

        /// <summary>
        /// The angles that Euler takes back to this rotation, each in 0..360.
        /// </summary>
        internal Vector3 _Euler_Angles()
        {
            float f_fSinX = Mathf.Clamp( -2.0f * ( y * z - w * x ), -1.0f, 1.0f );
            bool f_bGimbal = Math.Abs( f_fSinX ) > 0.9999f;
            double f_dY = f_bGimbal ? Math.Atan2( -2.0f * ( x * z - w * y ), 1.0f - 2.0f * ( y * y + z * z ) )
                                    : Math.Atan2( 2.0f * ( x * z + w * y ), 1.0f - 2.0f * ( x * x + y * y ) );
            double f_dZ = f_bGimbal ? 0.0 : Math.Atan2( 2.0f * ( x * y + w * z ), 1.0f - 2.0f * ( x * x + z * z ) );
            return new Vector3( _Wrap( Math.Asin( f_fSinX ) ), _Wrap( f_dY ), _Wrap( f_dZ ) );
        }

        private static float _Wrap( double ind_rad )
        {
            float f_fDeg = (float)( ind_rad * Mathf._DEF_RAD2DEG ) % 360.0f;
            return f_fDeg < 0.0f ? f_fDeg + 360.0f : f_fDeg;
        }

        public static Quaternion operator *( Quaternion inq_a, Quaternion inq_b )
        {
            return new Quaternion(
                inq_a.w * inq_b.x + inq_a.x * inq_b.w + inq_a.y * inq_b.z - inq_a.z * inq_b.y,
                inq_a.w * inq_b.y - inq_a.x * inq_b.z + inq_a.y * inq_b.w + inq_a.z * inq_b.x,
                inq_a.w * inq_b.z + inq_a.x * inq_b.y - inq_a.y * inq_b.x + inq_a.z * inq_b.w,
                inq_a.w * inq_b.w - inq_a.x * inq_b.x - inq_a.y * inq_b.y - inq_a.z * inq_b.z );
        }

        public static Vector3 operator *( Quaternion inq_r, Vector3 inv_v )
        {
            Vector3 f_vAxis = new Vector3( inq_r.x, inq_r.y, inq_r.z );
            Vector3 f_vT = 2.0f * Vector3.Cross( f_vAxis, inv_v );
            return inv_v + inq_r.w * f_vT + Vector3.Cross( f_vAxis, f_vT );
        }
    }

    public static class Mathf
    {
        internal const float _DEF_RAD2DEG = 57.29578f;
        internal const float _DEF_NORMALIZE_MIN = 0.00001f;

        public static readonly float Epsilon = float.Epsilon;

        public static bool Approximately( float inf_a, float inf_b )
        {
            return Math.Abs( inf_b - inf_a ) < Math.Max( 0.000001f * Math.Max( Math.Abs( inf_a ), Math.Abs( inf_b ) ), Epsilon * 8.0f );
        }

        public static float Sign( float inf_f ) => inf_f >= 0.0f ? 1.0f : -1.0f;
        public static float Abs( float inf_f ) => Math.Abs( inf_f );
        public static float Clamp( float inf_v, float inf_min, float inf_max ) => inf_v < inf_min ? inf_min : ( inf_v > inf_max ? inf_max : inf_v );
        public static float Lerp( float inf_a, float inf_b, float inf_t ) => inf_a + ( inf_b - inf_a ) * Clamp( inf_t, 0.0f, 1.0f );
        public static float Pow( float inf_f, float inf_p ) => (float)Math.Pow( inf_f, inf_p );
        public static int RoundToInt( float inf_f ) => (int)Math.Round( inf_f );
    }
}
