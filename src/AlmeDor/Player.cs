/*
 * Drives the player each frame and moves it in and out of entities. Update lets the human model
 * update itself only while the player is inside no entity. It then picks the control set from
 * whether the model is piloting, and updates the visor, runs the boarding check and updates the
 * camera, in that order. EnterExitEntity hands the model to the entity it boards and turns the
 * model's orientation into that entity's frame. On leaving it turns orientation and velocity back
 * to world terms, and it drops the entity from the world if none of its chunks holds solid core
 * vertices. CreateDefaultPlayer builds a player with both control sets, a camera and a credits
 * visor, then registers it with UpdateScheduler.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

using AlmeDor.UI;
using AlmeDor.Cursors;
using AlmeDor.Entities;

namespace AlmeDor
{
	/// <summary>
	/// Player Class
	/// </summary>
	public class Player : GameEntity
    {
        public Visor Visor;
        /// <summary>
        /// Null while the player is in open space; EnterExitEntity sets and clears it, and Update
        /// copies it into Model.Owner every frame.
        /// </summary>
        public Entity InsideEntity;
        public Camera Camera;
        /// <summary>
        /// Controls for being outside and inside a Human Entity.
        /// </summary>
        public ControlInput Controls_Human;
        /// <summary>
        /// Controls for being outside and inside a Ship Entity.
        /// </summary>
        public ControlInput Controls_Starship;

        public override void Update()
        {
            if(Model != null)
            {
                // Owner is refreshed from InsideEntity before the null check, so the model runs
                // its own Update only on frames that start with the player outside every entity.
                Model.Owner = InsideEntity;
                if (Model.Owner == null)
                {
                    Model.Update();
                }
            }

            // The starship keys are the controls while the model pilots an entity, and the human keys
            // otherwise.
            Controls = Model is Controllers.Navigation.Human && ((Controllers.Navigation.Human)Model).Piloting ? Controls_Starship : Controls_Human;

            if(Visor != null)
            {
                Visor.Update();
            }

            // Runs after the visor and before the camera, so the camera update sees this frame's
            // boarding or leaving.
            EnterExitEntity();

            if (Camera != null)
            {
                Camera.Update();
            }
        }
        /// <summary>
        /// Boards the first entity whose collision sphere, widened by RangeBuffer, contains the
        /// player, and leaves once the player is at or beyond that same distance.
        /// </summary>
        private void EnterExitEntity()
        {
            if (InsideEntity == null)
            {
                // Scans Entity.List in order and boards the first entity in range; e.g. with
                // radius 10 and RangeBuffer 2, a distance of 11.9 boards and 12 does not.
                for (int i = 0; i < Entity.List.Count; i++)
                {
                    if (VectorMath.Distance3D(X, Entity.List[i].X, Y, Entity.List[i].Y, Z, Entity.List[i].Z)
                        < Entity.List[i].CollisionSphereRadius + RangeBuffer)
                    {
                        InsideEntity = Entity.List[i];
                        if (Model != null)
                        {
                            Model.Owner = InsideEntity;
                            // Puts the model's position into the entity's space from the player's
                            // world X, Y, Z and adds the model to the entity's object list, which
                            // the exit branch removes it from again.
                            InsideEntity.AdjustObjectToEntitySpace(X, Y, Z, Model);
                            InsideEntity.Data.Objects.Add(Model);
                            // Multiplying by the conjugate of the entity's rotation, its inverse
                            // for a unit quaternion, turns the player's world rotation into one
                            // relative to the entity; Rotation holds that relative value while
                            // inside.
                            Model.Orientation = Quaternion.Conjugate(InsideEntity.Rotation) * Rotation;
                            Rotation = Model.Orientation;
                        }
                        break;
                    }
                }
            }
            else
            {
                // Uses >= against the same radius plus RangeBuffer as boarding, so a player exactly
                // on the boundary counts as outside and no distance is both inside and outside.
                if (VectorMath.Distance3D(X, InsideEntity.X, Y, InsideEntity.Y, Z, InsideEntity.Z)
                    >= InsideEntity.CollisionSphereRadius + RangeBuffer)
                {
                    if (Model != null)
                    {
                        Model.Owner = null;
                        InsideEntity.Data.Objects.Remove(Model);
                        // Rotates the model's velocity by the entity's rotation into world axes
                        // before it is stored back on the model.
                        Vector3 v = Vector3.Transform(Model.Velocity, InsideEntity.Rotation);
                        // The model takes the player's world position, cast from the player's
                        // coordinates to float.
                        Model.X = (float)X;
                        Model.Y = (float)Y;
                        Model.Z = (float)Z;
                        Model.Velocity = v;
                        // Composes the entity's rotation with the relative rotation, the reverse
                        // of the conjugate step used when boarding, so Rotation is back in world
                        // terms.
                        Model.Orientation = InsideEntity.Rotation * Rotation;
                        Rotation = Model.Orientation;
                    }
                    // Looks through every chunk for solid core vertices; an entity with none left
                    // is removed from the world as the player leaves it.
                    bool inEntity = false;
                    for (int i = 0; i < InsideEntity.Chunks_X; i++)
                    {
                        for (int j = 0; j < InsideEntity.Chunks_Y; j++)
                        {
                            for (int k = 0; k < InsideEntity.Chunks_Z; k++)
                            {
                                if (InsideEntity.Data.Chunk[i, j, k].Vertices_Core_Solid.Length > 0)
                                {
                                    inEntity = true;
                                }
                            }
                        }
                    }
                    if (!inEntity)
                    {
                        WorldSetup.RemoveEntity(InsideEntity);
                    }
                    // Cleared last, so the next call scans Entity.List again for an entity to
                    // board.
                    InsideEntity = null;
                }
            }
        }
        public static Player CreateDefaultPlayer()
        {
            InputManager.CaptureMouse = false;
            BlockadeGame.Instance.IsMouseVisible = false;

            Player p = new Player();
            Controllers.Navigation.Human h = new Controllers.Navigation.Human();
            ControlInput cih = new ControlInput();
            ControlInput cis = new ControlInput();
            Camera c = new Camera();
            // Priority 0 is passed to every input created below.
            p.Priority = 0;
            p.Model = h;
            p.Controls_Human = cih;
            p.Controls_Starship = cis;
            // Starts with the human controls active; Update selects Controls_Starship while the
            // model pilots.
            p.Controls = p.Controls_Human;
            p.Camera = c;
            // RangeBuffer, taken from the human model, widens the enter and exit distance in
            // EnterExitEntity.
            p.RangeBuffer = h.GetRangeBuffer();
            // The first visor is a CreditsScreen built for this player.
            p.Visor = new CreditsScreen(p);
            h.Enabled = true;
            // Links the model back to the player, mirroring p.Model = h above.
            h.Vehicle = p;

            // Control Keys

            cih.Forward = KeyInput.Create(p.Priority, Keys.W);
            // Human set: W/S and A/D move, Space and C go up and down, the X-axis FireInputs turn
            // and Q/E roll; Boost and Brake share LeftShift.
            cih.Backward = KeyInput.Create(p.Priority, Keys.S);
            cih.Left = KeyInput.Create(p.Priority, Keys.A);
            cih.Right = KeyInput.Create(p.Priority, Keys.D);
            cih.Up = KeyInput.Create(p.Priority, Keys.Space);
            cih.Down = KeyInput.Create(p.Priority, Keys.C);
            cih.Boost = KeyInput.Create(p.Priority, Keys.LeftShift);
            cih.Brake = KeyInput.Create(p.Priority, Keys.LeftShift);
            cih.Turn_Left = FireInput.Create(p.Priority, FireInput.FireMode.NEG_X, 0.5f);
            cih.Turn_Right = FireInput.Create(p.Priority, FireInput.FireMode.POS_X, 0.5f);
            cih.Look_Up = FireInput.Create(p.Priority, FireInput.FireMode.NEG_Y, 0.5f);
            cih.Look_Down = FireInput.Create(p.Priority, FireInput.FireMode.POS_Y, 0.5f);
            cih.Roll_Left = KeyInput.Create(p.Priority, Keys.Q);
            cih.Roll_Right = KeyInput.Create(p.Priority, Keys.E);
            cih.Action1 = PressInput.Create(p.Priority, Input.ButtonIndex.LEFT);
            cih.Action2 = PressInput.Create(p.Priority, Input.ButtonIndex.RIGHT);
            cih.Action3 = KeyInput.Create(p.Priority, Keys.F);
            cih.Menu = KeyInput.Create(p.Priority, Keys.Tab);
            cih.Exit = KeyInput.Create(p.Priority, Keys.Escape);

            // The starship set differs from the human one: Q/E strafe, A/D turn, the X-axis
            // FireInputs roll instead of turn, and Brake moves to LeftControl.
            cis.Forward = KeyInput.Create(p.Priority, Keys.W);
            cis.Backward = KeyInput.Create(p.Priority, Keys.S);
            cis.Left = KeyInput.Create(p.Priority, Keys.Q);
            cis.Right = KeyInput.Create(p.Priority, Keys.E);
            cis.Up = KeyInput.Create(p.Priority, Keys.Space);
            cis.Down = KeyInput.Create(p.Priority, Keys.C);
            cis.Boost = KeyInput.Create(p.Priority, Keys.LeftShift);
            cis.Brake = KeyInput.Create(p.Priority, Keys.LeftControl);
            cis.Turn_Left = KeyInput.Create(p.Priority, Keys.A);
            cis.Turn_Right = KeyInput.Create(p.Priority, Keys.D);
            cis.Look_Up = FireInput.Create(p.Priority, FireInput.FireMode.NEG_Y, 0.5f);
            cis.Look_Down = FireInput.Create(p.Priority, FireInput.FireMode.POS_Y, 0.5f);
            cis.Roll_Left = FireInput.Create(p.Priority, FireInput.FireMode.NEG_X, 0.5f);
            cis.Roll_Right = FireInput.Create(p.Priority, FireInput.FireMode.POS_X, 0.5f);
            cis.Action1 = PressInput.Create(p.Priority, Input.ButtonIndex.LEFT);
            cis.Action2 = PressInput.Create(p.Priority, Input.ButtonIndex.RIGHT);
            cis.Action3 = KeyInput.Create(p.Priority, Keys.F);
            cis.Menu = KeyInput.Create(p.Priority, Keys.Tab);
            cis.Exit = KeyInput.Create(p.Priority, Keys.Escape);

            // Registers the player in both UpdateScheduler.Entities and UpdateScheduler.Players
            // before returning it.
            c.Owner = p;
            UpdateScheduler.Entities.Add(p);
            UpdateScheduler.Players.Add(p);
            return p;
        }
    }
}
