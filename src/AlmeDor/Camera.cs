using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AlmeDor
{
    /// <summary>
    /// Used for determining which perspective the player is viewing things from.
    /// </summary>
    public class Camera
    {
        #region Variables
        /// <summary>
        /// Position of camera.
        /// </summary>
        public Vector3 Position = Vector3.Zero;
        /// <summary>
        /// Previous position of camera.
        /// </summary>
        public Vector3 PreviousPosition = Vector3.Zero;

        /// <summary>
        /// Matrix that updates camera rotation.
        /// </summary>
        public Matrix View;
        /// <summary>
        /// Matrix that translates camera rotation to screen coordinates.
        /// </summary>
        public Matrix Projection;
        /// <summary>
        /// Combined rotation of the camera.
        /// </summary>
        public Matrix FinalRotation;

        /// <summary>
        /// Aspect ratio of camera.
        /// </summary>
        float aspect;

        /// <summary>
        /// Determines whether or not the camera's position and rotation are dictated by its owner. Should always be true.
        /// </summary>
        public bool LockToPlayer = true;

        /// <summary>
        /// The owning Player of this camera.
        /// </summary>
        public Player Owner;
        #endregion

        #region Constructor
        /// <summary>
        /// Creates a new Camera.
        /// </summary>
        public Camera()
        {
            // Requires the graphics device to exist already. A viewport height of zero gives an
            // infinite aspect ratio.
            GraphicsDevice device = BlockadeGame.Graphics.GraphicsDevice;
            aspect = (float)device.Viewport.Width / (float)device.Viewport.Height;
            // 90 degree field of view. The near plane is 0.01 and the far plane is 1000, so
            // anything beyond 1000 units is clipped.
            Projection = Matrix.CreatePerspectiveFieldOfView(((float)(Math.PI / 2)), aspect, 0.01f, 1000f);
        }
        #endregion

        #region Update
        /// <summary>
        /// Update the camera.
        /// </summary>
        public void Update()
        {
            // Owner must be set before Update, or this line throws.
            if (Owner.InsideEntity == null)
            {
                FinalRotation = Matrix.CreateFromQuaternion(Owner.Rotation);
            }
            else
            {
                // In XNA, matrix order A * B applies A first. So the player's own rotation is
                // applied inside the ship's rotation, and the view turns with the ship.
                FinalRotation = Matrix.CreateFromQuaternion(Owner.Rotation) * Matrix.CreateFromQuaternion(Owner.InsideEntity.Rotation);
            }

            Vector3 cameraLookat = Vector3.Transform(Vector3.Forward, FinalRotation);
            Vector3 cameraUp = Vector3.Transform(Vector3.Up, FinalRotation);
            // The eye sits at the origin, so scene geometry must be positioned relative to the
            // camera. Position itself is not used here.
            View = Matrix.CreateLookAt(Vector3.Zero, cameraLookat, cameraUp);

            // The projection is rebuilt only when the aspect ratio changes, which avoids
            // recomputing it every frame.
            if (aspect != GeometryBuilder.AspectRatio)
            {
                aspect = GeometryBuilder.AspectRatio;
                Projection = Matrix.CreatePerspectiveFieldOfView(((float)(Math.PI / 2)), aspect, 0.01f, 1000f);
            }
        }
        #endregion
    }
}
