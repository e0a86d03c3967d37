// Stand-in for XNA Framework 3.1: vectors, quaternions, matrices and helpers, computed as XNA
// defines them (right-handed, Forward = -Z, row vectors, M41..M43 hold the translation).
using System;

namespace Microsoft.Xna.Framework
{
    public static class MathHelper
    {
        public const float Pi = (float)Math.PI;

        public static float ToRadians(float degrees)
        {
            return degrees * (Pi / 180f);
        }
    }

    public struct Rectangle
    {
        public int X, Y, Width, Height;

        public Rectangle(int x, int y, int width, int height)
        {
            X = x; Y = y; Width = width; Height = height;
        }
    }

    public struct Vector2
    {
        public float X, Y;

        public Vector2(float x, float y) { X = x; Y = y; }

        public static Vector2 Zero { get { return new Vector2(0f, 0f); } }
        public static Vector2 One { get { return new Vector2(1f, 1f); } }
        public static Vector2 UnitX { get { return new Vector2(1f, 0f); } }
        public static Vector2 UnitY { get { return new Vector2(0f, 1f); } }

        public static Vector2 Lerp(Vector2 a, Vector2 b, float amount)
        {
            return new Vector2(a.X + (b.X - a.X) * amount, a.Y + (b.Y - a.Y) * amount);
        }

        public static Vector2 operator *(float s, Vector2 a) { return new Vector2(a.X * s, a.Y * s); }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.X + b.X, a.Y + b.Y); }
    }

    public struct Vector3 : IEquatable<Vector3>
    {
        public float X, Y, Z;

        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }

        public static Vector3 Zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 One { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 Up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 Down { get { return new Vector3(0f, -1f, 0f); } }
        public static Vector3 Right { get { return new Vector3(1f, 0f, 0f); } }
        public static Vector3 Left { get { return new Vector3(-1f, 0f, 0f); } }
        public static Vector3 Forward { get { return new Vector3(0f, 0f, -1f); } }
        public static Vector3 Backward { get { return new Vector3(0f, 0f, 1f); } }

        public void Normalize()
        {
            float inv = 1f / (float)Math.Sqrt(X * X + Y * Y + Z * Z);
            X *= inv; Y *= inv; Z *= inv;
        }

        public static Vector3 Normalize(Vector3 value)
        {
            value.Normalize();
            return value;
        }

        public static float Dot(Vector3 a, Vector3 b) { return a.X * b.X + a.Y * b.Y + a.Z * b.Z; }

        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }

        public static Vector3 Transform(Vector3 position, Matrix m)
        {
            return new Vector3(
                position.X * m.M11 + position.Y * m.M21 + position.Z * m.M31 + m.M41,
                position.X * m.M12 + position.Y * m.M22 + position.Z * m.M32 + m.M42,
                position.X * m.M13 + position.Y * m.M23 + position.Z * m.M33 + m.M43);
        }

        public static Vector3 Transform(Vector3 value, Quaternion rotation)
        {
            float x2 = rotation.X + rotation.X, y2 = rotation.Y + rotation.Y, z2 = rotation.Z + rotation.Z;
            float wx = rotation.W * x2, wy = rotation.W * y2, wz = rotation.W * z2;
            float xx = rotation.X * x2, xy = rotation.X * y2, xz = rotation.X * z2;
            float yy = rotation.Y * y2, yz = rotation.Y * z2, zz = rotation.Z * z2;
            return new Vector3(
                value.X * (1f - yy - zz) + value.Y * (xy - wz) + value.Z * (xz + wy),
                value.X * (xy + wz) + value.Y * (1f - xx - zz) + value.Z * (yz - wx),
                value.X * (xz - wy) + value.Y * (yz + wx) + value.Z * (1f - xx - yy));
        }

        public bool Equals(Vector3 other) { return X == other.X && Y == other.Y && Z == other.Z; }
        public override bool Equals(object obj) { return obj is Vector3 && Equals((Vector3)obj); }
        public override int GetHashCode() { return X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode(); }
        public override string ToString() { return "{X:" + X + " Y:" + Y + " Z:" + Z + "}"; }

        public static bool operator ==(Vector3 a, Vector3 b) { return a.Equals(b); }
        public static bool operator !=(Vector3 a, Vector3 b) { return !a.Equals(b); }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static Vector3 operator -(Vector3 v) { return new Vector3(-v.X, -v.Y, -v.Z); }
        public static Vector3 operator *(Vector3 a, float s) { return new Vector3(a.X * s, a.Y * s, a.Z * s); }
    }

    public struct Vector4
    {
        public float X, Y, Z, W;

        public Vector4(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }

        public static Vector4 Zero { get { return new Vector4(0f, 0f, 0f, 0f); } }
        public static Vector4 One { get { return new Vector4(1f, 1f, 1f, 1f); } }

        public static Vector4 operator -(Vector4 a, Vector4 b) { return new Vector4(a.X - b.X, a.Y - b.Y, a.Z - b.Z, a.W - b.W); }
        public static Vector4 operator *(Vector4 a, float s) { return new Vector4(a.X * s, a.Y * s, a.Z * s, a.W * s); }
    }

    public struct Quaternion
    {
        public float X, Y, Z, W;

        public Quaternion(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }

        public static Quaternion Identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        public void Normalize()
        {
            float inv = 1f / (float)Math.Sqrt(X * X + Y * Y + Z * Z + W * W);
            X *= inv; Y *= inv; Z *= inv; W *= inv;
        }

        public static Quaternion Conjugate(Quaternion q) { return new Quaternion(-q.X, -q.Y, -q.Z, q.W); }

        public static Quaternion Inverse(Quaternion q)
        {
            float inv = 1f / (q.X * q.X + q.Y * q.Y + q.Z * q.Z + q.W * q.W);
            return new Quaternion(-q.X * inv, -q.Y * inv, -q.Z * inv, q.W * inv);
        }

        public static Quaternion CreateFromAxisAngle(Vector3 axis, float angle)
        {
            float s = (float)Math.Sin(angle * 0.5f), c = (float)Math.Cos(angle * 0.5f);
            return new Quaternion(axis.X * s, axis.Y * s, axis.Z * s, c);
        }

        public static Quaternion CreateFromYawPitchRoll(float yaw, float pitch, float roll)
        {
            float sr = (float)Math.Sin(roll * 0.5f), cr = (float)Math.Cos(roll * 0.5f);
            float sp = (float)Math.Sin(pitch * 0.5f), cp = (float)Math.Cos(pitch * 0.5f);
            float sy = (float)Math.Sin(yaw * 0.5f), cy = (float)Math.Cos(yaw * 0.5f);
            return new Quaternion(
                cy * sp * cr + sy * cp * sr,
                sy * cp * cr - cy * sp * sr,
                cy * cp * sr - sy * sp * cr,
                cy * cp * cr + sy * sp * sr);
        }

        public static Quaternion CreateFromRotationMatrix(Matrix m)
        {
            float trace = m.M11 + m.M22 + m.M33;
            Quaternion q;
            if (trace > 0f)
            {
                float s = (float)Math.Sqrt(trace + 1f);
                q.W = s * 0.5f;
                s = 0.5f / s;
                q.X = (m.M23 - m.M32) * s;
                q.Y = (m.M31 - m.M13) * s;
                q.Z = (m.M12 - m.M21) * s;
            }
            else if (m.M11 >= m.M22 && m.M11 >= m.M33)
            {
                float s = (float)Math.Sqrt(1f + m.M11 - m.M22 - m.M33);
                float inv = 0.5f / s;
                q.X = 0.5f * s;
                q.Y = (m.M12 + m.M21) * inv;
                q.Z = (m.M13 + m.M31) * inv;
                q.W = (m.M23 - m.M32) * inv;
            }
            else if (m.M22 > m.M33)
            {
                float s = (float)Math.Sqrt(1f + m.M22 - m.M11 - m.M33);
                float inv = 0.5f / s;
                q.X = (m.M21 + m.M12) * inv;
                q.Y = 0.5f * s;
                q.Z = (m.M32 + m.M23) * inv;
                q.W = (m.M31 - m.M13) * inv;
            }
            else
            {
                float s = (float)Math.Sqrt(1f + m.M33 - m.M11 - m.M22);
                float inv = 0.5f / s;
                q.X = (m.M31 + m.M13) * inv;
                q.Y = (m.M32 + m.M23) * inv;
                q.Z = 0.5f * s;
                q.W = (m.M12 - m.M21) * inv;
            }
            return q;
        }

        /// <summary>Hamilton product: the rotation b is applied first, then a.</summary>
        public static Quaternion Multiply(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.X * b.W + b.X * a.W + (a.Y * b.Z - a.Z * b.Y),
                a.Y * b.W + b.Y * a.W + (a.Z * b.X - a.X * b.Z),
                a.Z * b.W + b.Z * a.W + (a.X * b.Y - a.Y * b.X),
                a.W * b.W - (a.X * b.X + a.Y * b.Y + a.Z * b.Z));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) { return Multiply(a, b); }
    }

    public struct Matrix
    {
        public float M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44;

        public static Matrix Identity
        {
            get { Matrix m = new Matrix(); m.M11 = m.M22 = m.M33 = m.M44 = 1f; return m; }
        }

        public static Matrix CreateTranslation(Vector3 position)
        {
            Matrix m = Identity;
            m.M41 = position.X; m.M42 = position.Y; m.M43 = position.Z;
            return m;
        }

        public static Matrix CreateFromQuaternion(Quaternion q)
        {
            float xx = q.X * q.X, yy = q.Y * q.Y, zz = q.Z * q.Z;
            float xy = q.X * q.Y, zw = q.Z * q.W, zx = q.Z * q.X, yw = q.Y * q.W, yz = q.Y * q.Z, xw = q.X * q.W;
            Matrix m = Identity;
            m.M11 = 1f - 2f * (yy + zz); m.M12 = 2f * (xy + zw); m.M13 = 2f * (zx - yw);
            m.M21 = 2f * (xy - zw); m.M22 = 1f - 2f * (zz + xx); m.M23 = 2f * (yz + xw);
            m.M31 = 2f * (zx + yw); m.M32 = 2f * (yz - xw); m.M33 = 1f - 2f * (yy + xx);
            return m;
        }

        public static Matrix CreateLookAt(Vector3 cameraPosition, Vector3 cameraTarget, Vector3 cameraUpVector)
        {
            Vector3 z = Vector3.Normalize(cameraPosition - cameraTarget);
            Vector3 x = Vector3.Normalize(Vector3.Cross(cameraUpVector, z));
            Vector3 y = Vector3.Cross(z, x);
            Matrix m = Identity;
            m.M11 = x.X; m.M12 = y.X; m.M13 = z.X;
            m.M21 = x.Y; m.M22 = y.Y; m.M23 = z.Y;
            m.M31 = x.Z; m.M32 = y.Z; m.M33 = z.Z;
            m.M41 = -Vector3.Dot(x, cameraPosition);
            m.M42 = -Vector3.Dot(y, cameraPosition);
            m.M43 = -Vector3.Dot(z, cameraPosition);
            return m;
        }

        /// <summary>
        /// XNA throws ArgumentOutOfRangeException when fieldOfView is not between 0 and Pi, a plane
        /// distance is not positive, or the near plane is not nearer than the far one. This stub
        /// checks none of these and returns whatever the tangent and divisions produce.
        /// </summary>
        public static Matrix CreatePerspectiveFieldOfView(float fieldOfView, float aspectRatio, float nearPlaneDistance, float farPlaneDistance)
        {
            float yScale = 1f / (float)Math.Tan(fieldOfView * 0.5f);
            Matrix m = new Matrix();
            m.M11 = yScale / aspectRatio;
            m.M22 = yScale;
            m.M33 = farPlaneDistance / (nearPlaneDistance - farPlaneDistance);
            m.M34 = -1f;
            m.M43 = nearPlaneDistance * farPlaneDistance / (nearPlaneDistance - farPlaneDistance);
            return m;
        }

        public static Matrix CreateWorld(Vector3 position, Vector3 forward, Vector3 up)
        {
            Vector3 z = Vector3.Normalize(-forward);
            Vector3 x = Vector3.Normalize(Vector3.Cross(up, z));
            Vector3 y = Vector3.Cross(z, x);
            Matrix m = Identity;
            m.M11 = x.X; m.M12 = x.Y; m.M13 = x.Z;
            m.M21 = y.X; m.M22 = y.Y; m.M23 = y.Z;
            m.M31 = z.X; m.M32 = z.Y; m.M33 = z.Z;
            m.M41 = position.X; m.M42 = position.Y; m.M43 = position.Z;
            return m;
        }

        public static Matrix operator *(Matrix a, Matrix b)
        {
            Matrix m;
            m.M11 = a.M11 * b.M11 + a.M12 * b.M21 + a.M13 * b.M31 + a.M14 * b.M41;
            m.M12 = a.M11 * b.M12 + a.M12 * b.M22 + a.M13 * b.M32 + a.M14 * b.M42;
            m.M13 = a.M11 * b.M13 + a.M12 * b.M23 + a.M13 * b.M33 + a.M14 * b.M43;
            m.M14 = a.M11 * b.M14 + a.M12 * b.M24 + a.M13 * b.M34 + a.M14 * b.M44;
            m.M21 = a.M21 * b.M11 + a.M22 * b.M21 + a.M23 * b.M31 + a.M24 * b.M41;
            m.M22 = a.M21 * b.M12 + a.M22 * b.M22 + a.M23 * b.M32 + a.M24 * b.M42;
            m.M23 = a.M21 * b.M13 + a.M22 * b.M23 + a.M23 * b.M33 + a.M24 * b.M43;
            m.M24 = a.M21 * b.M14 + a.M22 * b.M24 + a.M23 * b.M34 + a.M24 * b.M44;
            m.M31 = a.M31 * b.M11 + a.M32 * b.M21 + a.M33 * b.M31 + a.M34 * b.M41;
            m.M32 = a.M31 * b.M12 + a.M32 * b.M22 + a.M33 * b.M32 + a.M34 * b.M42;
            m.M33 = a.M31 * b.M13 + a.M32 * b.M23 + a.M33 * b.M33 + a.M34 * b.M43;
            m.M34 = a.M31 * b.M14 + a.M32 * b.M24 + a.M33 * b.M34 + a.M34 * b.M44;
            m.M41 = a.M41 * b.M11 + a.M42 * b.M21 + a.M43 * b.M31 + a.M44 * b.M41;
            m.M42 = a.M41 * b.M12 + a.M42 * b.M22 + a.M43 * b.M32 + a.M44 * b.M42;
            m.M43 = a.M41 * b.M13 + a.M42 * b.M23 + a.M43 * b.M33 + a.M44 * b.M43;
            m.M44 = a.M41 * b.M14 + a.M42 * b.M24 + a.M43 * b.M34 + a.M44 * b.M44;
            return m;
        }
    }
}
