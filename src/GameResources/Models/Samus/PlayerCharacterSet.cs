/*
 * Maps the player's motion, aim and owned items to one of the sprite poses or animation frames
 * listed in State, and supplies that pose's texture and doubled size. The constructor loads a
 * texture for every State member from the injected repository up front and records each size at
 * twice the texture's pixel dimensions, so the three getters are plain dictionary lookups on
 * CurrentState. Each UpdateFrame call picks the next state. Fixed poses are assigned directly,
 * while looping animations go through the private GetNext helpers, which compare the previous
 * state to find the following frame. CurrentState is the one mutable value shared by UpdateFrame
 * and the getters, and its value after one call is the starting point of the next.
 */
using GameResources.Repository;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;


namespace GameResources.Models.Samus {
    /// <summary>
    /// Holds three dictionaries keyed by the same State values and filled together in LoadTexture,
    /// plus the CurrentState selector that UpdateFrame rewrites and the getters read. Nothing is
    /// loaded lazily. Construction makes every repository call, one per LoadTexture line, so an
    /// instance can only be created once the repository can already serve textures.
    /// </summary>
    public class PlayerCharacterSet {

        /// <summary>
        /// Public and writable, so code outside UpdateFrame can set it directly. Whatever it holds
        /// is what the getters look up and what the next UpdateFrame treats as the previous frame.
        /// A value outside the declared members, such as one made by an integer cast, has no
        /// dictionary entry and makes the getters throw KeyNotFoundException.
        /// </summary>
        public PlayerCharacterSet.State CurrentState;
        /// <summary>
        /// Only LoadTexture calls it, during construction. After that the reference is kept but not
        /// called again by anything in this class.
        /// </summary>
        private readonly IGameNamedContentRepository<Texture2D> textureRepository;
        /// <summary>
        /// Textures exactly as the repository returned them, without scaling. The doubled size
        /// lives only in the two size dictionaries.
        /// </summary>
        private readonly IDictionary<PlayerCharacterSet.State, Texture2D> textures;
        /// <summary>
        /// Width per state, already multiplied by the scale factor in LoadTexture. A texture 24
        /// pixels wide is stored here as 48.
        /// </summary>
        private readonly IDictionary<PlayerCharacterSet.State, int> textureWidths;
        /// <summary>
        /// Height per state, doubled the same way as the widths. An entry exists here for a state
        /// exactly when LoadTexture finished for it, which also fills the other two dictionaries.
        /// </summary>
        private readonly IDictionary<PlayerCharacterSet.State, int> textureHeights;

        /// <summary>
        /// Every pose and animation frame the sprite can show. Numbered members are frames of loops
        /// that the GetNext helpers step through in numeric order; unnumbered members are single
        /// poses. Left and Right are separate members rather than a flag, so each direction needs
        /// its own texture and its own branch. A new member also needs a LoadTexture call, or every
        /// lookup for it throws.
        /// </summary>
        public enum State {
            Crouch_Left,
            Crouch_Right,
            Crouch_Left_Aim_Up_Angle,
            Crouch_Right_Aim_Up_Angle,
            Crouch_Left_Aim_Down_Angle,
            Crouch_Right_Aim_Down_Angle,
            Stand_Left,
            Stand_Right,
            Stand_Left_Aim_Up,
            Stand_Left_Aim_Up_Angle,
            Stand_Left_Aim_Down_Angle,
            Stand_Right_Aim_Up,
            Stand_Right_Aim_Up_Angle,
            Stand_Right_Aim_Down_Angle,
            /// <summary>
            /// Ten-frame plain running loop for facing left, stepped by GetNextRunningState when no
            /// aim is held.
            /// </summary>
            Run_Left_1,
            Run_Left_2,
            Run_Left_3,
            Run_Left_4,
            Run_Left_5,
            Run_Left_6,
            Run_Left_7,
            Run_Left_8,
            Run_Left_9,
            Run_Left_10,
            /// <summary>
            /// Running frames shown while aiming diagonally up. This is a separate ten-frame loop
            /// from the plain run, so switching aim mid-run restarts at frame 1.
            /// </summary>
            Run_Left_Aim_Up_Angle_1,
            Run_Left_Aim_Up_Angle_2,
            Run_Left_Aim_Up_Angle_3,
            Run_Left_Aim_Up_Angle_4,
            Run_Left_Aim_Up_Angle_5,
            Run_Left_Aim_Up_Angle_6,
            Run_Left_Aim_Up_Angle_7,
            Run_Left_Aim_Up_Angle_8,
            Run_Left_Aim_Up_Angle_9,
            Run_Left_Aim_Up_Angle_10,
            /// <summary>
            /// Running frames shown while aiming diagonally down, stepped by
            /// GetNextRunningAimDownAngleState.
            /// </summary>
            Run_Left_Aim_Down_Angle_1,
            Run_Left_Aim_Down_Angle_2,
            Run_Left_Aim_Down_Angle_3,
            Run_Left_Aim_Down_Angle_4,
            Run_Left_Aim_Down_Angle_5,
            Run_Left_Aim_Down_Angle_6,
            Run_Left_Aim_Down_Angle_7,
            Run_Left_Aim_Down_Angle_8,
            Run_Left_Aim_Down_Angle_9,
            Run_Left_Aim_Down_Angle_10,
            /// <summary>
            /// Right-facing counterparts of the three left running loops above, each also ten
            /// frames.
            /// </summary>
            Run_Right_1,
            Run_Right_2,
            Run_Right_3,
            Run_Right_4,
            Run_Right_5,
            Run_Right_6,
            Run_Right_7,
            Run_Right_8,
            Run_Right_9,
            Run_Right_10,
            Run_Right_Aim_Up_Angle_1,
            Run_Right_Aim_Up_Angle_2,
            Run_Right_Aim_Up_Angle_3,
            Run_Right_Aim_Up_Angle_4,
            Run_Right_Aim_Up_Angle_5,
            Run_Right_Aim_Up_Angle_6,
            Run_Right_Aim_Up_Angle_7,
            Run_Right_Aim_Up_Angle_8,
            Run_Right_Aim_Up_Angle_9,
            Run_Right_Aim_Up_Angle_10,
            Run_Right_Aim_Down_Angle_1,
            Run_Right_Aim_Down_Angle_2,
            Run_Right_Aim_Down_Angle_3,
            Run_Right_Aim_Down_Angle_4,
            Run_Right_Aim_Down_Angle_5,
            Run_Right_Aim_Down_Angle_6,
            Run_Right_Aim_Down_Angle_7,
            Run_Right_Aim_Down_Angle_8,
            Run_Right_Aim_Down_Angle_9,
            Run_Right_Aim_Down_Angle_10,
            /// <summary>
            /// Airborne poses used only when neither screw attack nor space jump is owned. They
            /// have no numbered frames, so a plain jump or fall shows a still image.
            /// </summary>
            Jump_Left,
            Jump_Right,
            Jump_Left_Aim_Down,
            Jump_Right_Aim_Down,
            Jump_Left_Aim_Up,
            Jump_Right_Aim_Up,
            Jump_Left_Aim_Down_Angle,
            Jump_Right_Aim_Down_Angle,
            Jump_Left_Aim_Up_Angle,
            Jump_Right_Aim_Up_Angle,
            /// <summary>
            /// Still ball poses chosen for the standing, falling and jumping ball motion states.
            /// </summary>
            Bomb_Left,
            Bomb_Right,
            /// <summary>
            /// Two-frame rolling loop per direction, toggled by GetNextBombRollingState.
            /// </summary>
            Bomb_Rolling_Left_1,
            Bomb_Rolling_Left_2,
            Bomb_Rolling_Right_1,
            Bomb_Rolling_Right_2,
            /// <summary>
            /// Eight-frame loop shown for airborne motion when space jump is owned but screw attack
            /// is not.
            /// </summary>
            SpaceJump_Left_1,
            SpaceJump_Left_2,
            SpaceJump_Left_3,
            SpaceJump_Left_4,
            SpaceJump_Left_5,
            SpaceJump_Left_6,
            SpaceJump_Left_7,
            SpaceJump_Left_8,
            SpaceJump_Right_1,
            SpaceJump_Right_2,
            SpaceJump_Right_3,
            SpaceJump_Right_4,
            SpaceJump_Right_5,
            SpaceJump_Right_6,
            SpaceJump_Right_7,
            SpaceJump_Right_8,
            /// <summary>
            /// Eight-frame loop that UpdateFrame prefers over the space jump loop whenever the
            /// inventory reports screw attack.
            /// </summary>
            ScrewAttack_Left_1,
            ScrewAttack_Left_2,
            ScrewAttack_Left_3,
            ScrewAttack_Left_4,
            ScrewAttack_Left_5,
            ScrewAttack_Left_6,
            ScrewAttack_Left_7,
            ScrewAttack_Left_8,
            ScrewAttack_Right_1,
            ScrewAttack_Right_2,
            ScrewAttack_Right_3,
            ScrewAttack_Right_4,
            ScrewAttack_Right_5,
            ScrewAttack_Right_6,
            ScrewAttack_Right_7,
            ScrewAttack_Right_8
        }

        /// <summary>
        /// Creates the empty lookups, sets the starting pose and then loads every texture. If any
        /// repository lookup throws, the exception leaves the constructor and no instance is
        /// produced.
        /// </summary>
        public PlayerCharacterSet(
            IGameNamedContentRepository<Texture2D> textureRepository
        ) {
            this.textureRepository = textureRepository;
            // The dictionaries must exist before LoadTextures runs, because LoadTexture adds to
            // them.
            this.textures = new Dictionary<PlayerCharacterSet.State, Texture2D>();
            this.textureWidths = new Dictionary<PlayerCharacterSet.State, int>();
            this.textureHeights = new Dictionary<PlayerCharacterSet.State, int>();
            // Starting pose before any UpdateFrame call. It is loaded below like every other
            // state, so the getters work as soon as construction returns.
            this.CurrentState = PlayerCharacterSet.State.Stand_Left;
            // Runs last, after every field is set; each call goes through LoadTexture and so
            // through the repository.
            LoadTextures();
        }

         /// <summary>
         /// Registers one texture per State member, 122 calls for 122 members, so every declared
         /// state has an entry. A state may appear only once, since LoadTexture uses
         /// Dictionary.Add, which throws ArgumentException on a repeated key. Two states may share
         /// an asset name, as the bomb entries do, and the order of the calls does not affect
         /// lookups.
         /// </summary>
         private void LoadTextures() {
            // Asset names are paths relative to the repository, with escaped backslashes as
            // separators; each name is passed to GetContentByName unchanged.
            LoadTexture(PlayerCharacterSet.State.Crouch_Left                              , "textures\\player\\crouch-left"                           );
            LoadTexture(PlayerCharacterSet.State.Crouch_Right                             , "textures\\player\\crouch-right"                          );
            LoadTexture(PlayerCharacterSet.State.Crouch_Left_Aim_Up_Angle                 , "textures\\player\\crouch-left-aim-up-angle"              );
            LoadTexture(PlayerCharacterSet.State.Crouch_Right_Aim_Up_Angle                , "textures\\player\\crouch-right-aim-up-angle"             );
            LoadTexture(PlayerCharacterSet.State.Crouch_Left_Aim_Down_Angle               , "textures\\player\\crouch-left-aim-down-angle"            );
            LoadTexture(PlayerCharacterSet.State.Crouch_Right_Aim_Down_Angle              , "textures\\player\\crouch-right-aim-down-angle"           );
            LoadTexture(PlayerCharacterSet.State.Stand_Left                               , "textures\\player\\stand-left"                            );
            LoadTexture(PlayerCharacterSet.State.Stand_Right                              , "textures\\player\\stand-right"                           );
            LoadTexture(PlayerCharacterSet.State.Stand_Left_Aim_Up                        , "textures\\player\\stand-left-aim-up"                     );
            LoadTexture(PlayerCharacterSet.State.Stand_Right_Aim_Up                       , "textures\\player\\stand-right-aim-up"                    );
            LoadTexture(PlayerCharacterSet.State.Stand_Left_Aim_Up_Angle                  , "textures\\player\\stand-left-aim-up-angle"               );
            LoadTexture(PlayerCharacterSet.State.Stand_Left_Aim_Down_Angle                , "textures\\player\\stand-left-aim-down-angle"             );
            LoadTexture(PlayerCharacterSet.State.Stand_Right_Aim_Up_Angle                 , "textures\\player\\stand-right-aim-up-angle"              );
            LoadTexture(PlayerCharacterSet.State.Stand_Right_Aim_Down_Angle               , "textures\\player\\stand-right-aim-down-angle"            );
            LoadTexture(PlayerCharacterSet.State.Run_Left_1                               , "textures\\player\\running-left-1"                        );
            LoadTexture(PlayerCharacterSet.State.Run_Left_2                               , "textures\\player\\running-left-2"                        );
            LoadTexture(PlayerCharacterSet.State.Run_Left_3                               , "textures\\player\\running-left-3"                        );
            LoadTexture(PlayerCharacterSet.State.Run_Left_4                               , "textures\\player\\running-left-4"                        );
            LoadTexture(PlayerCharacterSet.State.Run_Left_5                               , "textures\\player\\running-left-5"                        );
            LoadTexture(PlayerCharacterSet.State.Run_Left_6                               , "textures\\player\\running-left-6"                        );
            LoadTexture(PlayerCharacterSet.State.Run_Left_7                               , "textures\\player\\running-left-7"                        );
            LoadTexture(PlayerCharacterSet.State.Run_Left_8                               , "textures\\player\\running-left-8"                        );
            LoadTexture(PlayerCharacterSet.State.Run_Left_9                               , "textures\\player\\running-left-9"                        );
            LoadTexture(PlayerCharacterSet.State.Run_Left_10                              , "textures\\player\\running-left-10"                       );
            LoadTexture(PlayerCharacterSet.State.Run_Left_Aim_Up_Angle_1                  , "textures\\player\\running-left-aim-up-angle-1"           );
            LoadTexture(PlayerCharacterSet.State.Run_Left_Aim_Up_Angle_2                  , "textures\\player\\running-left-aim-up-angle-2"           );
            LoadTexture(PlayerCharacterSet.State.Run_Left_Aim_Up_Angle_3                  , "textures\\player\\running-left-aim-up-angle-3"           );
            LoadTexture(PlayerCharacterSet.State.Run_Left_Aim_Up_Angle_4                  , "textures\\player\\running-left-aim-up-angle-4"           );
            LoadTexture(PlayerCharacterSet.State.Run_Left_Aim_Up_Angle_5                  , "textures\\player\\running-left-aim-up-angle-5"           );
            LoadTexture(PlayerCharacterSet.State.Run_Left_Aim_Up_Angle_6                  , "textures\\player\\running-left-aim-up-angle-6"           );
            LoadTexture(PlayerCharacterSet.State.Run_Left_Aim_Up_Angle_7                  , "textures\\player\\running-left-aim-up-angle-7"           );
            LoadTexture(PlayerCharacterSet.State.Run_Left_Aim_Up_Angle_8                  , "textures\\player\\running-left-aim-up-angle-8"           );
            LoadTexture(PlayerCharacterSet.State.Run_Left_Aim_Up_Angle_9                  , "textures\\player\\running-left-aim-up-angle-9"           );
            LoadTexture(PlayerCharacterSet.State.Run_Left_Aim_Up_Angle_10                 , "textures\\player\\running-left-aim-up-angle-10"          );
            LoadTexture(PlayerCharacterSet.State.Run_Left_Aim_Down_Angle_1                , "textures\\player\\running-left-aim-down-angle-1"         );
            LoadTexture(PlayerCharacterSet.State.Run_Left_Aim_Down_Angle_2                , "textures\\player\\running-left-aim-down-angle-2"         );
            LoadTexture(PlayerCharacterSet.State.Run_Left_Aim_Down_Angle_3                , "textures\\player\\running-left-aim-down-angle-3"         );
            LoadTexture(PlayerCharacterSet.State.Run_Left_Aim_Down_Angle_4                , "textures\\player\\running-left-aim-down-angle-4"         );
            LoadTexture(PlayerCharacterSet.State.Run_Left_Aim_Down_Angle_5                , "textures\\player\\running-left-aim-down-angle-5"         );
            LoadTexture(PlayerCharacterSet.State.Run_Left_Aim_Down_Angle_6                , "textures\\player\\running-left-aim-down-angle-6"         );
            LoadTexture(PlayerCharacterSet.State.Run_Left_Aim_Down_Angle_7                , "textures\\player\\running-left-aim-down-angle-7"         );
            LoadTexture(PlayerCharacterSet.State.Run_Left_Aim_Down_Angle_8                , "textures\\player\\running-left-aim-down-angle-8"         );
            LoadTexture(PlayerCharacterSet.State.Run_Left_Aim_Down_Angle_9                , "textures\\player\\running-left-aim-down-angle-9"         );
            LoadTexture(PlayerCharacterSet.State.Run_Left_Aim_Down_Angle_10               , "textures\\player\\running-left-aim-down-angle-10"        );
            LoadTexture(PlayerCharacterSet.State.Run_Right_1                              , "textures\\player\\running-right-1"                       );
            LoadTexture(PlayerCharacterSet.State.Run_Right_2                              , "textures\\player\\running-right-2"                       );
            LoadTexture(PlayerCharacterSet.State.Run_Right_3                              , "textures\\player\\running-right-3"                       );
            LoadTexture(PlayerCharacterSet.State.Run_Right_4                              , "textures\\player\\running-right-4"                       );
            LoadTexture(PlayerCharacterSet.State.Run_Right_5                              , "textures\\player\\running-right-5"                       );
            LoadTexture(PlayerCharacterSet.State.Run_Right_6                              , "textures\\player\\running-right-6"                       );
            LoadTexture(PlayerCharacterSet.State.Run_Right_7                              , "textures\\player\\running-right-7"                       );
            LoadTexture(PlayerCharacterSet.State.Run_Right_8                              , "textures\\player\\running-right-8"                       );
            LoadTexture(PlayerCharacterSet.State.Run_Right_9                              , "textures\\player\\running-right-9"                       );
            LoadTexture(PlayerCharacterSet.State.Run_Right_10                             , "textures\\player\\running-right-10"                      );
            LoadTexture(PlayerCharacterSet.State.Run_Right_Aim_Up_Angle_1                 , "textures\\player\\running-right-aim-up-angle-1"          );
            LoadTexture(PlayerCharacterSet.State.Run_Right_Aim_Up_Angle_2                 , "textures\\player\\running-right-aim-up-angle-2"          );
            LoadTexture(PlayerCharacterSet.State.Run_Right_Aim_Up_Angle_3                 , "textures\\player\\running-right-aim-up-angle-3"          );
            LoadTexture(PlayerCharacterSet.State.Run_Right_Aim_Up_Angle_4                 , "textures\\player\\running-right-aim-up-angle-4"          );
            LoadTexture(PlayerCharacterSet.State.Run_Right_Aim_Up_Angle_5                 , "textures\\player\\running-right-aim-up-angle-5"          );
            LoadTexture(PlayerCharacterSet.State.Run_Right_Aim_Up_Angle_6                 , "textures\\player\\running-right-aim-up-angle-6"          );
            LoadTexture(PlayerCharacterSet.State.Run_Right_Aim_Up_Angle_7                 , "textures\\player\\running-right-aim-up-angle-7"          );
            LoadTexture(PlayerCharacterSet.State.Run_Right_Aim_Up_Angle_8                 , "textures\\player\\running-right-aim-up-angle-8"          );
            LoadTexture(PlayerCharacterSet.State.Run_Right_Aim_Up_Angle_9                 , "textures\\player\\running-right-aim-up-angle-9"          );
            LoadTexture(PlayerCharacterSet.State.Run_Right_Aim_Up_Angle_10                , "textures\\player\\running-right-aim-up-angle-10"         );
            LoadTexture(PlayerCharacterSet.State.Run_Right_Aim_Down_Angle_1               , "textures\\player\\running-right-aim-down-angle-1"        );
            LoadTexture(PlayerCharacterSet.State.Run_Right_Aim_Down_Angle_2               , "textures\\player\\running-right-aim-down-angle-2"        );
            LoadTexture(PlayerCharacterSet.State.Run_Right_Aim_Down_Angle_3               , "textures\\player\\running-right-aim-down-angle-3"        );
            LoadTexture(PlayerCharacterSet.State.Run_Right_Aim_Down_Angle_4               , "textures\\player\\running-right-aim-down-angle-4"        );
            LoadTexture(PlayerCharacterSet.State.Run_Right_Aim_Down_Angle_5               , "textures\\player\\running-right-aim-down-angle-5"        );
            LoadTexture(PlayerCharacterSet.State.Run_Right_Aim_Down_Angle_6               , "textures\\player\\running-right-aim-down-angle-6"        );
            LoadTexture(PlayerCharacterSet.State.Run_Right_Aim_Down_Angle_7               , "textures\\player\\running-right-aim-down-angle-7"        );
            LoadTexture(PlayerCharacterSet.State.Run_Right_Aim_Down_Angle_8               , "textures\\player\\running-right-aim-down-angle-8"        );
            LoadTexture(PlayerCharacterSet.State.Run_Right_Aim_Down_Angle_9               , "textures\\player\\running-right-aim-down-angle-9"        );
            LoadTexture(PlayerCharacterSet.State.Run_Right_Aim_Down_Angle_10              , "textures\\player\\running-right-aim-down-angle-10"       );
            LoadTexture(PlayerCharacterSet.State.Jump_Left                                , "textures\\player\\jump-left"                             );
            LoadTexture(PlayerCharacterSet.State.Jump_Right                               , "textures\\player\\jump-right"                            );
            LoadTexture(PlayerCharacterSet.State.Jump_Left_Aim_Down                       , "textures\\player\\jump-left-aim-down"                    );
            LoadTexture(PlayerCharacterSet.State.Jump_Left_Aim_Up                         , "textures\\player\\jump-left-aim-up"                      );
            LoadTexture(PlayerCharacterSet.State.Jump_Left_Aim_Down_Angle                 , "textures\\player\\jump-left-aim-down-angle"              );
            LoadTexture(PlayerCharacterSet.State.Jump_Left_Aim_Up_Angle                   , "textures\\player\\jump-left-aim-up-angle"                );
            LoadTexture(PlayerCharacterSet.State.Jump_Right_Aim_Down                      , "textures\\player\\jump-right-aim-down"                   );
            LoadTexture(PlayerCharacterSet.State.Jump_Right_Aim_Up                        , "textures\\player\\jump-right-aim-up"                     );
            LoadTexture(PlayerCharacterSet.State.Jump_Right_Aim_Down_Angle                , "textures\\player\\jump-right-aim-down-angle"             );
            LoadTexture(PlayerCharacterSet.State.Jump_Right_Aim_Up_Angle                  , "textures\\player\\jump-right-aim-up-angle"               );
            // The still ball poses reuse the asset names of the first rolling frames. Bomb_Left
            // and Bomb_Rolling_Left_1 therefore show the same image, and the repository is asked
            // for each of those two names twice.
            LoadTexture(PlayerCharacterSet.State.Bomb_Left                                , "textures\\player\\bomb-left-1"                           );
            LoadTexture(PlayerCharacterSet.State.Bomb_Right                               , "textures\\player\\bomb-right-1"                          );
            // Only two rolling frames per direction; GetNextBombRollingState alternates between
            // them.
            LoadTexture(PlayerCharacterSet.State.Bomb_Rolling_Left_1                      , "textures\\player\\bomb-left-1"                           );
            LoadTexture(PlayerCharacterSet.State.Bomb_Rolling_Left_2                      , "textures\\player\\bomb-left-2"                           );
            LoadTexture(PlayerCharacterSet.State.Bomb_Rolling_Right_1                     , "textures\\player\\bomb-right-1"                          );
            LoadTexture(PlayerCharacterSet.State.Bomb_Rolling_Right_2                     , "textures\\player\\bomb-right-2"                          );
            // Eight space jump frames per direction, matching the eight cases in
            // GetNextSpaceJumpState.
            LoadTexture(PlayerCharacterSet.State.SpaceJump_Left_1                         , "textures\\player\\spacejump-left-1"                      );
            LoadTexture(PlayerCharacterSet.State.SpaceJump_Left_2                         , "textures\\player\\spacejump-left-2"                      );
            LoadTexture(PlayerCharacterSet.State.SpaceJump_Left_3                         , "textures\\player\\spacejump-left-3"                      );
            LoadTexture(PlayerCharacterSet.State.SpaceJump_Left_4                         , "textures\\player\\spacejump-left-4"                      );
            LoadTexture(PlayerCharacterSet.State.SpaceJump_Left_5                         , "textures\\player\\spacejump-left-5"                      );
            LoadTexture(PlayerCharacterSet.State.SpaceJump_Left_6                         , "textures\\player\\spacejump-left-6"                      );
            LoadTexture(PlayerCharacterSet.State.SpaceJump_Left_7                         , "textures\\player\\spacejump-left-7"                      );
            LoadTexture(PlayerCharacterSet.State.SpaceJump_Left_8                         , "textures\\player\\spacejump-left-8"                      );
            LoadTexture(PlayerCharacterSet.State.SpaceJump_Right_1                        , "textures\\player\\spacejump-right-1"                     );
            LoadTexture(PlayerCharacterSet.State.SpaceJump_Right_2                        , "textures\\player\\spacejump-right-2"                     );
            LoadTexture(PlayerCharacterSet.State.SpaceJump_Right_3                        , "textures\\player\\spacejump-right-3"                     );
            LoadTexture(PlayerCharacterSet.State.SpaceJump_Right_4                        , "textures\\player\\spacejump-right-4"                     );
            LoadTexture(PlayerCharacterSet.State.SpaceJump_Right_5                        , "textures\\player\\spacejump-right-5"                     );
            LoadTexture(PlayerCharacterSet.State.SpaceJump_Right_6                        , "textures\\player\\spacejump-right-6"                     );
            LoadTexture(PlayerCharacterSet.State.SpaceJump_Right_7                        , "textures\\player\\spacejump-right-7"                     );
            LoadTexture(PlayerCharacterSet.State.SpaceJump_Right_8                        , "textures\\player\\spacejump-right-8"                     );
            // Eight screw attack frames per direction, matching the eight cases in
            // GetNextScrewAttackState.
            LoadTexture(PlayerCharacterSet.State.ScrewAttack_Left_1                       , "textures\\player\\screwattack-left-1"                    );
            LoadTexture(PlayerCharacterSet.State.ScrewAttack_Left_2                       , "textures\\player\\screwattack-left-2"                    );
            LoadTexture(PlayerCharacterSet.State.ScrewAttack_Left_3                       , "textures\\player\\screwattack-left-3"                    );
            LoadTexture(PlayerCharacterSet.State.ScrewAttack_Left_4                       , "textures\\player\\screwattack-left-4"                    );
            LoadTexture(PlayerCharacterSet.State.ScrewAttack_Left_5                       , "textures\\player\\screwattack-left-5"                    );
            LoadTexture(PlayerCharacterSet.State.ScrewAttack_Left_6                       , "textures\\player\\screwattack-left-6"                    );
            LoadTexture(PlayerCharacterSet.State.ScrewAttack_Left_7                       , "textures\\player\\screwattack-left-7"                    );
            LoadTexture(PlayerCharacterSet.State.ScrewAttack_Left_8                       , "textures\\player\\screwattack-left-8"                    );
            LoadTexture(PlayerCharacterSet.State.ScrewAttack_Right_1                      , "textures\\player\\screwattack-right-1"                   );
            LoadTexture(PlayerCharacterSet.State.ScrewAttack_Right_2                      , "textures\\player\\screwattack-right-2"                   );
            LoadTexture(PlayerCharacterSet.State.ScrewAttack_Right_3                      , "textures\\player\\screwattack-right-3"                   );
            LoadTexture(PlayerCharacterSet.State.ScrewAttack_Right_4                      , "textures\\player\\screwattack-right-4"                   );
            LoadTexture(PlayerCharacterSet.State.ScrewAttack_Right_5                      , "textures\\player\\screwattack-right-5"                   );
            LoadTexture(PlayerCharacterSet.State.ScrewAttack_Right_6                      , "textures\\player\\screwattack-right-6"                   );
            LoadTexture(PlayerCharacterSet.State.ScrewAttack_Right_7                      , "textures\\player\\screwattack-right-7"                   );
            LoadTexture(PlayerCharacterSet.State.ScrewAttack_Right_8                      , "textures\\player\\screwattack-right-8"                   );
        }

        /// <summary>
        /// Fetches one texture and records it with its doubled size under the given state. The
        /// three Add calls run in sequence, so a repeated state throws on the first Add and leaves
        /// all three dictionaries unchanged for that state.
        /// </summary>
        private void LoadTexture(PlayerCharacterSet.State state, string name) {
            // Width and Height are read right after the lookup, so a null result throws
            // NullReferenceException at the width line.
            Texture2D texture = this.textureRepository.GetContentByName(name);
            // Fixed factor for both dimensions: a 20 by 43 texture is recorded as 40 by 86.
            // Changing it alters only the size lookups, never the stored texture.
            int SCALE = 2;
            // The texture goes in first; width and height follow under the same key, so the three
            // tables stay aligned.
            this.textures.Add(state, texture);
            this.textureWidths.Add(state, texture.Width * SCALE);
            this.textureHeights.Add(state, texture.Height * SCALE);
        }

        /// <summary>
        /// Returns the unscaled texture for CurrentState. Its own Width and Height are half of what
        /// GetCurrentTextureWidth and GetCurrentTextureHeight report.
        /// </summary>
        public Texture2D GetCurrentTexture() {
            return this.textures[this.CurrentState];
        }

        /// <summary>
        /// Doubled width for CurrentState, taken from the table filled at construction. It changes
        /// only when CurrentState changes, so a read before UpdateFrame and one after can differ
        /// within the same frame.
        /// </summary>
        public int GetCurrentTextureWidth() {
            return this.textureWidths[this.CurrentState];
        }

        /// <summary>
        /// Doubled height for CurrentState. All three getters read the same field, so they agree as
        /// long as CurrentState does not change between the calls.
        /// </summary>
        public int GetCurrentTextureHeight() {
            return this.textureHeights[this.CurrentState];
        }

        /// <summary>
        /// Chooses the next sprite state from the inputs and stores it in CurrentState. The ball
        /// check comes first and ignores aim; otherwise the aim value selects one branch. In
        /// airborne cases screw attack wins over space jump, and space jump over the plain jump
        /// pose. Looping animations advance one frame per call, so the animation runs at the rate
        /// this method is called.
        /// </summary>
        public void UpdateFrame(
            PlayerMotionState motionState, 
            PlayerAimState aimState,
            PlayerAttackState attackState, 
            PlayerInventory inventory 
        ) {
            // Snapshot of the previous frame. The GetNext helpers compare against it to find the
            // following frame.
            PlayerCharacterSet.State oldState = this.CurrentState;
            // Starts as the old state, so an input combination that no branch handles leaves the
            // sprite unchanged rather than switching to some default.
            PlayerCharacterSet.State nextState = this.CurrentState;

            // The ball branch runs before any aim check, so a ball state never shows an aiming
            // pose, whatever aimState holds.
            if(motionState.IsBall()) {
                // Still, falling and jumping ball states get the still pose for their direction.
                // The rolling loop is reached only through the final else.
                if(motionState.Current == PlayerMotionState.State.Ball_Left) {
                    nextState = PlayerCharacterSet.State.Bomb_Left;
                }
                else
                if(motionState.Current == PlayerMotionState.State.Ball_Right) {
                    nextState = PlayerCharacterSet.State.Bomb_Right;
                }
                else
                if(motionState.Current == PlayerMotionState.State.Ball_Fall_Left) {
                    // Airborne ball states also use the still pose, so the ball does not animate
                    // in the air.
                    nextState = PlayerCharacterSet.State.Bomb_Left;
                }
                else
                if(motionState.Current == PlayerMotionState.State.Ball_Jump_Left) {
                    nextState = PlayerCharacterSet.State.Bomb_Left;
                }
                else
                if(motionState.Current == PlayerMotionState.State.Ball_Fall_Right) {
                    nextState = PlayerCharacterSet.State.Bomb_Right;
                }
                else
                if(motionState.Current == PlayerMotionState.State.Ball_Jump_Right) {
                    nextState = PlayerCharacterSet.State.Bomb_Right;
                }
                else
                {
                    // Any other state for which IsBall is true steps the rolling loop. Example:
                    // with oldState Bomb_Rolling_Left_1 and facing left, this call returns
                    // Bomb_Rolling_Left_2.
                    nextState = this.GetNextBombRollingState(motionState, oldState);
                }
            }
            else
            if (aimState.Current == PlayerAimState.State.Nothing) {
                // With no aim, the explicit motion states are tested one by one. Standing and
                // crouching give a fixed pose, which ends any loop. A loop entered later starts at
                // frame 1, because the previous pose is not one of its frames.
                if (motionState.Current == PlayerMotionState.State.Stand_Left) {
                    nextState = PlayerCharacterSet.State.Stand_Left;
                }
                else
                if (motionState.Current == PlayerMotionState.State.Stand_Right) {
                    nextState = PlayerCharacterSet.State.Stand_Right;
                }
                else
                if (motionState.Current == PlayerMotionState.State.Fall_Left) {
                    // Screw attack is tested first, so it wins when both items are owned. Falling
                    // and jumping share the same loops, so going from Jump_Left to Fall_Left
                    // continues the frame sequence: ScrewAttack_Left_3 is followed by
                    // ScrewAttack_Left_4, not frame 1.
                    if (inventory.HasScrewAttack) {
                        nextState = GetNextScrewAttackState(motionState, oldState);
                    } else if (inventory.HasSpaceJump) {
                        nextState = GetNextSpaceJumpState(motionState, oldState);
                    } else {
                        nextState = PlayerCharacterSet.State.Jump_Left;
                    }
                }
                else
                if (motionState.Current == PlayerMotionState.State.Fall_Right) {
                    // Same priority as falling left. The helper takes the facing from
                    // motionState.IsFacingLeft, not from this branch.
                    if (inventory.HasScrewAttack) {
                        nextState = GetNextScrewAttackState(motionState, oldState);
                    } else if (inventory.HasSpaceJump) {
                        nextState = GetNextSpaceJumpState(motionState, oldState);
                    } else {
                        nextState = PlayerCharacterSet.State.Jump_Right;
                    }
                }
                else
                if (motionState.Current == PlayerMotionState.State.Jump_Left) {
                    // Jumping left applies the same three-way choice as the two falling cases.
                    if (inventory.HasScrewAttack) {
                        nextState = GetNextScrewAttackState(motionState, oldState);
                    } else if (inventory.HasSpaceJump) {
                        nextState = GetNextSpaceJumpState(motionState, oldState);
                    } else {
                        nextState = PlayerCharacterSet.State.Jump_Left;
                    }
                }
                else
                if (motionState.Current == PlayerMotionState.State.Jump_Right) {
                    if (inventory.HasScrewAttack) {
                        nextState = GetNextScrewAttackState(motionState, oldState);
                    } else if (inventory.HasSpaceJump) {
                        nextState = GetNextSpaceJumpState(motionState, oldState);
                    } else {
                        nextState = PlayerCharacterSet.State.Jump_Right;
                    }
                }
                else
                if (motionState.Current == PlayerMotionState.State.Crouch_Left) {
                    nextState = PlayerCharacterSet.State.Crouch_Left;
                }
                else
                if (motionState.Current == PlayerMotionState.State.Crouch_Right) {
                    nextState = PlayerCharacterSet.State.Crouch_Right;
                }
                else {
                    // Every motion state not matched above falls through to the plain running
                    // loop. Example: from Stand_Right with motion facing right, the helper finds
                    // no match and returns Run_Right_1; the next call gives Run_Right_2.
                    nextState = GetNextRunningState(motionState, oldState);
                }
            }
            else if (aimState.Current == PlayerAimState.State.Down) {
                // Aiming straight down has only airborne poses. When IsJumping is false, nothing
                // is assigned, so nextState keeps the old state and the previous frame stays on
                // screen.
                if (motionState.IsJumping()) {
                    if (inventory.HasScrewAttack) {
                        nextState = GetNextScrewAttackState(motionState, oldState);
                    } else if (inventory.HasSpaceJump) {
                        nextState = GetNextSpaceJumpState(motionState, oldState);
                    } else if (motionState.IsFacingLeft()) {
                        // One aim branch covers both directions, so the facing comes from the
                        // motion state here.
                        nextState = PlayerCharacterSet.State.Jump_Left_Aim_Down;
                    } else {
                        nextState = PlayerCharacterSet.State.Jump_Right_Aim_Down;
                    }
                }
            }
            else if (aimState.Current == PlayerAimState.State.Up) {
                // Aiming straight up picks among airborne poses when IsJumping is true, and
                // otherwise picks a standing pose for every other motion, running and crouching
                // included.
                if (motionState.IsJumping()) {
                    if (inventory.HasScrewAttack) {
                        nextState = GetNextScrewAttackState(motionState, oldState);
                    } else if (inventory.HasSpaceJump) {
                        nextState = GetNextSpaceJumpState(motionState, oldState);
                    } else if (motionState.IsFacingLeft()) {
                        nextState = PlayerCharacterSet.State.Jump_Left_Aim_Up;
                    } else {
                        nextState = PlayerCharacterSet.State.Jump_Right_Aim_Up;
                    }
                } else {
                    // Grounded up-aim has no running or crouching variant. The still standing pose
                    // is used and no loop advances.
                    if (motionState.IsFacingLeft()) {
                        nextState = PlayerCharacterSet.State.Stand_Left_Aim_Up;
                    } else {
                        nextState = PlayerCharacterSet.State.Stand_Right_Aim_Up;
                    }
                }
            }
            else if (aimState.Current == PlayerAimState.State.Aim_Angle_Down) {
                // Diagonal-down aim tests running, then jumping, then crouching, and treats the
                // rest as standing. If more than one predicate could be true at once, the earlier
                // test wins. Running keeps its animation through the separate diagonal-down
                // running loop.
                if (motionState.IsRunning()) {
                    nextState = GetNextRunningAimDownAngleState(motionState, oldState);
                }
                else if (motionState.IsJumping()) {
                    // Airborne diagonal aim still gives way to the screw attack and space jump
                    // loops, so the aim is not shown while either item is owned.
                    if (inventory.HasScrewAttack) {
                        nextState = GetNextScrewAttackState(motionState, oldState);
                    } else if (inventory.HasSpaceJump) {
                        nextState = GetNextSpaceJumpState(motionState, oldState);
                    } else if (motionState.IsFacingLeft()) {
                        nextState = PlayerCharacterSet.State.Jump_Left_Aim_Down_Angle;
                    } else {
                        nextState = PlayerCharacterSet.State.Jump_Right_Aim_Down_Angle;
                    }
                } else if (motionState.IsCrouching()) {
                    // Crouching diagonal poses are still images, with direction again from
                    // IsFacingLeft.
                    if (motionState.IsFacingLeft()) {
                        nextState = PlayerCharacterSet.State.Crouch_Left_Aim_Down_Angle;
                    } else {
                        nextState = PlayerCharacterSet.State.Crouch_Right_Aim_Down_Angle;
                    }
                } else {
                    // Fallback for any motion that is not running, jumping or crouching, such as
                    // standing.
                    if (motionState.IsFacingLeft()) {
                        nextState = PlayerCharacterSet.State.Stand_Left_Aim_Down_Angle;
                    } else {
                        nextState = PlayerCharacterSet.State.Stand_Right_Aim_Down_Angle;
                    }
                }
            }
            else if (aimState.Current == PlayerAimState.State.Aim_Angle_Up) {
                // Mirror of the diagonal-down branch, with the up-angle poses and the up-angle
                // running loop.
                if (motionState.IsRunning()) {
                    nextState = GetNextRunningAimUpAngleState(motionState, oldState);
                }
                else if (motionState.IsJumping()) {
                    // Same item priority as every other airborne case above.
                    if (inventory.HasScrewAttack) {
                        nextState = GetNextScrewAttackState(motionState, oldState);
                    } else if (inventory.HasSpaceJump) {
                        nextState = GetNextSpaceJumpState(motionState, oldState);
                    } else if (motionState.IsFacingLeft()) {
                        nextState = PlayerCharacterSet.State.Jump_Left_Aim_Up_Angle;
                    } else {
                        nextState = PlayerCharacterSet.State.Jump_Right_Aim_Up_Angle;
                    }
                } else if (motionState.IsCrouching()) {
                    if (motionState.IsFacingLeft()) {
                        nextState = PlayerCharacterSet.State.Crouch_Left_Aim_Up_Angle;
                    } else {
                        nextState = PlayerCharacterSet.State.Crouch_Right_Aim_Up_Angle;
                    }
                } else {
                    if (motionState.IsFacingLeft()) {
                        nextState = PlayerCharacterSet.State.Stand_Left_Aim_Up_Angle;
                    } else {
                        nextState = PlayerCharacterSet.State.Stand_Right_Aim_Up_Angle;
                    }
                }
            }
            // The only write of the result. The decision above reads only the inputs and oldState,
            // so calling UpdateFrame twice in one frame advances a loop twice.
            this.CurrentState = nextState;
        }

        /// <summary>
        /// Toggles between the two rolling frames for the current facing. Any previous state other
        /// than frame 1 of that facing gives frame 1; that includes frame 2, the still ball pose
        /// and a frame of the other facing. Example: Bomb_Rolling_Right_1 gives
        /// Bomb_Rolling_Right_2, and the next call gives Bomb_Rolling_Right_1 again.
        /// </summary>
        private PlayerCharacterSet.State GetNextBombRollingState(PlayerMotionState motionState, PlayerCharacterSet.State currentState) {
            // This initial value is always overwritten by one of the branches below.
            PlayerCharacterSet.State nextState = currentState;
            // Facing comes from motionState, not from the previous state, so turning around
            // mid-roll jumps to frame 1 of the new direction.
            if (motionState.IsFacingLeft()) {
                if(currentState == PlayerCharacterSet.State.Bomb_Rolling_Left_1) {
                    nextState = PlayerCharacterSet.State.Bomb_Rolling_Left_2;
                }
                else {
                    // Covers frame 2 and every state outside the left rolling pair.
                    nextState = PlayerCharacterSet.State.Bomb_Rolling_Left_1;
                }
            } else {
                if(currentState == PlayerCharacterSet.State.Bomb_Rolling_Right_1) {
                    nextState = PlayerCharacterSet.State.Bomb_Rolling_Right_2;
                }
                else {
                    nextState = PlayerCharacterSet.State.Bomb_Rolling_Right_1;
                }
            }
            return nextState;
        }

        /// <summary>
        /// Advances the eight-frame space jump loop for the current facing: frame n gives frame
        /// n+1, and frame 8 wraps to 1. Any previous state outside this facing's loop gives frame
        /// 1. Entering from Stand_Left, or turning left from SpaceJump_Right_5, therefore starts at
        /// SpaceJump_Left_1.
        /// </summary>
        private PlayerCharacterSet.State GetNextSpaceJumpState(PlayerMotionState motionState, PlayerCharacterSet.State currentState) {
            PlayerCharacterSet.State nextState = currentState;
            if (motionState.IsFacingLeft()) {
                if(currentState == PlayerCharacterSet.State.SpaceJump_Left_1) {
                    nextState = PlayerCharacterSet.State.SpaceJump_Left_2;
                }
                else
                if(currentState == PlayerCharacterSet.State.SpaceJump_Left_2) {
                    nextState = PlayerCharacterSet.State.SpaceJump_Left_3;
                }
                else
                if(currentState == PlayerCharacterSet.State.SpaceJump_Left_3) {
                    nextState = PlayerCharacterSet.State.SpaceJump_Left_4;
                }
                else
                if(currentState == PlayerCharacterSet.State.SpaceJump_Left_4) {
                    nextState = PlayerCharacterSet.State.SpaceJump_Left_5;
                }
                else
                if(currentState == PlayerCharacterSet.State.SpaceJump_Left_5) {
                    nextState = PlayerCharacterSet.State.SpaceJump_Left_6;
                }
                else
                if(currentState == PlayerCharacterSet.State.SpaceJump_Left_6) {
                    nextState = PlayerCharacterSet.State.SpaceJump_Left_7;
                }
                else
                if(currentState == PlayerCharacterSet.State.SpaceJump_Left_7) {
                    nextState = PlayerCharacterSet.State.SpaceJump_Left_8;
                }
                else
                if(currentState == PlayerCharacterSet.State.SpaceJump_Left_8) {
                    // Wraps from the last frame. The result matches the fallback below, so frame 8
                    // and any other state both restart the loop.
                    nextState = PlayerCharacterSet.State.SpaceJump_Left_1;
                }
                else {
                    // Fallback for any state not in the left loop, such as a standing pose or a
                    // right-facing frame.
                    nextState = PlayerCharacterSet.State.SpaceJump_Left_1;
                }
            } else {
                // Right-facing loop, with the same stepping and wrap as the left one.
                if(currentState == PlayerCharacterSet.State.SpaceJump_Right_1) {
                    nextState = PlayerCharacterSet.State.SpaceJump_Right_2;
                }
                else
                if(currentState == PlayerCharacterSet.State.SpaceJump_Right_2) {
                    nextState = PlayerCharacterSet.State.SpaceJump_Right_3;
                }
                else
                if(currentState == PlayerCharacterSet.State.SpaceJump_Right_3) {
                    nextState = PlayerCharacterSet.State.SpaceJump_Right_4;
                }
                else
                if(currentState == PlayerCharacterSet.State.SpaceJump_Right_4) {
                    nextState = PlayerCharacterSet.State.SpaceJump_Right_5;
                }
                else
                if(currentState == PlayerCharacterSet.State.SpaceJump_Right_5) {
                    nextState = PlayerCharacterSet.State.SpaceJump_Right_6;
                }
                else
                if(currentState == PlayerCharacterSet.State.SpaceJump_Right_6) {
                    nextState = PlayerCharacterSet.State.SpaceJump_Right_7;
                }
                else
                if(currentState == PlayerCharacterSet.State.SpaceJump_Right_7) {
                    nextState = PlayerCharacterSet.State.SpaceJump_Right_8;
                }
                else
                if(currentState == PlayerCharacterSet.State.SpaceJump_Right_8) {
                    nextState = PlayerCharacterSet.State.SpaceJump_Right_1;
                }
                else {
                    nextState = PlayerCharacterSet.State.SpaceJump_Right_1;
                }
            }
            return nextState;
        }

        /// <summary>
        /// Same stepping as the space jump loop: eight frames per facing, 8 wraps to 1, and any
        /// other previous state gives frame 1. The two loops use different members, so getting
        /// screw attack mid-air while a space jump frame shows restarts at ScrewAttack frame 1.
        /// </summary>
        private PlayerCharacterSet.State GetNextScrewAttackState(PlayerMotionState motionState, PlayerCharacterSet.State currentState) {
            PlayerCharacterSet.State nextState = currentState;
            // The facing from motionState decides which eight-frame sequence is used, and turning
            // around restarts at frame 1.
            if (motionState.IsFacingLeft()) {
                if(currentState == PlayerCharacterSet.State.ScrewAttack_Left_1) {
                    nextState = PlayerCharacterSet.State.ScrewAttack_Left_2;
                }
                else
                if(currentState == PlayerCharacterSet.State.ScrewAttack_Left_2) {
                    nextState = PlayerCharacterSet.State.ScrewAttack_Left_3;
                }
                else
                if(currentState == PlayerCharacterSet.State.ScrewAttack_Left_3) {
                    nextState = PlayerCharacterSet.State.ScrewAttack_Left_4;
                }
                else
                if(currentState == PlayerCharacterSet.State.ScrewAttack_Left_4) {
                    nextState = PlayerCharacterSet.State.ScrewAttack_Left_5;
                }
                else
                if(currentState == PlayerCharacterSet.State.ScrewAttack_Left_5) {
                    nextState = PlayerCharacterSet.State.ScrewAttack_Left_6;
                }
                else
                if(currentState == PlayerCharacterSet.State.ScrewAttack_Left_6) {
                    nextState = PlayerCharacterSet.State.ScrewAttack_Left_7;
                }
                else
                if(currentState == PlayerCharacterSet.State.ScrewAttack_Left_7) {
                    nextState = PlayerCharacterSet.State.ScrewAttack_Left_8;
                }
                else
                if(currentState == PlayerCharacterSet.State.ScrewAttack_Left_8) {
                    // Explicit wrap to the start, giving the same result as the fallback.
                    nextState = PlayerCharacterSet.State.ScrewAttack_Left_1;
                }
                else {
                    // Entry frame for any state that is not a left screw attack frame.
                    nextState = PlayerCharacterSet.State.ScrewAttack_Left_1;
                }
            } else {
                // Right-facing sequence, stepped the same way as the left.
                if(currentState == PlayerCharacterSet.State.ScrewAttack_Right_1) {
                    nextState = PlayerCharacterSet.State.ScrewAttack_Right_2;
                }
                else
                if(currentState == PlayerCharacterSet.State.ScrewAttack_Right_2) {
                    nextState = PlayerCharacterSet.State.ScrewAttack_Right_3;
                }
                else
                if(currentState == PlayerCharacterSet.State.ScrewAttack_Right_3) {
                    nextState = PlayerCharacterSet.State.ScrewAttack_Right_4;
                }
                else
                if(currentState == PlayerCharacterSet.State.ScrewAttack_Right_4) {
                    nextState = PlayerCharacterSet.State.ScrewAttack_Right_5;
                }
                else
                if(currentState == PlayerCharacterSet.State.ScrewAttack_Right_5) {
                    nextState = PlayerCharacterSet.State.ScrewAttack_Right_6;
                }
                else
                if(currentState == PlayerCharacterSet.State.ScrewAttack_Right_6) {
                    nextState = PlayerCharacterSet.State.ScrewAttack_Right_7;
                }
                else
                if(currentState == PlayerCharacterSet.State.ScrewAttack_Right_7) {
                    nextState = PlayerCharacterSet.State.ScrewAttack_Right_8;
                }
                else
                if(currentState == PlayerCharacterSet.State.ScrewAttack_Right_8) {
                    nextState = PlayerCharacterSet.State.ScrewAttack_Right_1;
                }
                else {
                    nextState = PlayerCharacterSet.State.ScrewAttack_Right_1;
                }
            }
            return nextState;
        }

        /// <summary>
        /// Advances the ten-frame running loop used while aiming diagonally down. Frames 1 to 9
        /// step to the next number. Frame 10 has no case of its own and reaches the else, which
        /// returns frame 1. Coming from the plain loop, such as Run_Left_6, also gives
        /// Run_Left_Aim_Down_Angle_1, so the stride position is not carried over.
        /// </summary>
        private PlayerCharacterSet.State GetNextRunningAimDownAngleState(PlayerMotionState motionState, PlayerCharacterSet.State currentState) {
            PlayerCharacterSet.State nextState = currentState;
            // Facing from motionState selects the left or right sequence; a change of facing
            // restarts at frame 1 of the new side.
            if (motionState.IsFacingLeft()) {
                if(currentState == PlayerCharacterSet.State.Run_Left_Aim_Down_Angle_1) {
                    nextState = PlayerCharacterSet.State.Run_Left_Aim_Down_Angle_2;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Left_Aim_Down_Angle_2) {
                    nextState = PlayerCharacterSet.State.Run_Left_Aim_Down_Angle_3;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Left_Aim_Down_Angle_3) {
                    nextState = PlayerCharacterSet.State.Run_Left_Aim_Down_Angle_4;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Left_Aim_Down_Angle_4) {
                    nextState = PlayerCharacterSet.State.Run_Left_Aim_Down_Angle_5;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Left_Aim_Down_Angle_5) {
                    nextState = PlayerCharacterSet.State.Run_Left_Aim_Down_Angle_6;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Left_Aim_Down_Angle_6) {
                    nextState = PlayerCharacterSet.State.Run_Left_Aim_Down_Angle_7;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Left_Aim_Down_Angle_7) {
                    nextState = PlayerCharacterSet.State.Run_Left_Aim_Down_Angle_8;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Left_Aim_Down_Angle_8) {
                    nextState = PlayerCharacterSet.State.Run_Left_Aim_Down_Angle_9;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Left_Aim_Down_Angle_9) {
                    nextState = PlayerCharacterSet.State.Run_Left_Aim_Down_Angle_10;
                }
                else {
                    // Reached by frame 10 and by every state outside the left diagonal-down loop.
                    nextState = PlayerCharacterSet.State.Run_Left_Aim_Down_Angle_1;
                }
            } else {
                // Right-facing diagonal-down loop, with the same ten steps and wrap.
                if(currentState == PlayerCharacterSet.State.Run_Right_Aim_Down_Angle_1) {
                    nextState = PlayerCharacterSet.State.Run_Right_Aim_Down_Angle_2;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Right_Aim_Down_Angle_2) {
                    nextState = PlayerCharacterSet.State.Run_Right_Aim_Down_Angle_3;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Right_Aim_Down_Angle_3) {
                    nextState = PlayerCharacterSet.State.Run_Right_Aim_Down_Angle_4;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Right_Aim_Down_Angle_4) {
                    nextState = PlayerCharacterSet.State.Run_Right_Aim_Down_Angle_5;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Right_Aim_Down_Angle_5) {
                    nextState = PlayerCharacterSet.State.Run_Right_Aim_Down_Angle_6;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Right_Aim_Down_Angle_6) {
                    nextState = PlayerCharacterSet.State.Run_Right_Aim_Down_Angle_7;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Right_Aim_Down_Angle_7) {
                    nextState = PlayerCharacterSet.State.Run_Right_Aim_Down_Angle_8;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Right_Aim_Down_Angle_8) {
                    nextState = PlayerCharacterSet.State.Run_Right_Aim_Down_Angle_9;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Right_Aim_Down_Angle_9) {
                    nextState = PlayerCharacterSet.State.Run_Right_Aim_Down_Angle_10;
                }
                else {
                    // Wrap target for Run_Right_Aim_Down_Angle_10 and entry frame from any other
                    // state.
                    nextState = PlayerCharacterSet.State.Run_Right_Aim_Down_Angle_1;
                }
            }
            return nextState;
        }

        /// <summary>
        /// Diagonal-up counterpart of the loop above, with the same ten-frame order, the same wrap
        /// through the fallback and the same restart from any other state. Example:
        /// Run_Right_Aim_Up_Angle_9 gives Run_Right_Aim_Up_Angle_10, which gives
        /// Run_Right_Aim_Up_Angle_1.
        /// </summary>
        private PlayerCharacterSet.State GetNextRunningAimUpAngleState(PlayerMotionState motionState, PlayerCharacterSet.State currentState) {
            PlayerCharacterSet.State nextState = currentState;
            if (motionState.IsFacingLeft()) {
                if(currentState == PlayerCharacterSet.State.Run_Left_Aim_Up_Angle_1) {
                    nextState = PlayerCharacterSet.State.Run_Left_Aim_Up_Angle_2;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Left_Aim_Up_Angle_2) {
                    nextState = PlayerCharacterSet.State.Run_Left_Aim_Up_Angle_3;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Left_Aim_Up_Angle_3) {
                    nextState = PlayerCharacterSet.State.Run_Left_Aim_Up_Angle_4;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Left_Aim_Up_Angle_4) {
                    nextState = PlayerCharacterSet.State.Run_Left_Aim_Up_Angle_5;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Left_Aim_Up_Angle_5) {
                    nextState = PlayerCharacterSet.State.Run_Left_Aim_Up_Angle_6;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Left_Aim_Up_Angle_6) {
                    nextState = PlayerCharacterSet.State.Run_Left_Aim_Up_Angle_7;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Left_Aim_Up_Angle_7) {
                    nextState = PlayerCharacterSet.State.Run_Left_Aim_Up_Angle_8;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Left_Aim_Up_Angle_8) {
                    nextState = PlayerCharacterSet.State.Run_Left_Aim_Up_Angle_9;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Left_Aim_Up_Angle_9) {
                    nextState = PlayerCharacterSet.State.Run_Left_Aim_Up_Angle_10;
                }
                else {
                    // Wrap target for frame 10 and entry frame from any other state, including the
                    // plain running frames.
                    nextState = PlayerCharacterSet.State.Run_Left_Aim_Up_Angle_1;
                }
            } else {
                // Right-facing diagonal-up sequence, matching the left one step for step.
                if(currentState == PlayerCharacterSet.State.Run_Right_Aim_Up_Angle_1) {
                    nextState = PlayerCharacterSet.State.Run_Right_Aim_Up_Angle_2;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Right_Aim_Up_Angle_2) {
                    nextState = PlayerCharacterSet.State.Run_Right_Aim_Up_Angle_3;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Right_Aim_Up_Angle_3) {
                    nextState = PlayerCharacterSet.State.Run_Right_Aim_Up_Angle_4;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Right_Aim_Up_Angle_4) {
                    nextState = PlayerCharacterSet.State.Run_Right_Aim_Up_Angle_5;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Right_Aim_Up_Angle_5) {
                    nextState = PlayerCharacterSet.State.Run_Right_Aim_Up_Angle_6;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Right_Aim_Up_Angle_6) {
                    nextState = PlayerCharacterSet.State.Run_Right_Aim_Up_Angle_7;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Right_Aim_Up_Angle_7) {
                    nextState = PlayerCharacterSet.State.Run_Right_Aim_Up_Angle_8;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Right_Aim_Up_Angle_8) {
                    nextState = PlayerCharacterSet.State.Run_Right_Aim_Up_Angle_9;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Right_Aim_Up_Angle_9) {
                    nextState = PlayerCharacterSet.State.Run_Right_Aim_Up_Angle_10;
                }
                else {
                    nextState = PlayerCharacterSet.State.Run_Right_Aim_Up_Angle_1;
                }
            }
            return nextState;
        }

        /// <summary>
        /// Plain running loop used when no aim is held. It steps frames 1 to 10 for the current
        /// facing and returns frame 1 for frame 10 or any other previous state. A run after
        /// standing or jumping therefore begins at frame 1. Example facing left: Run_Left_3 gives
        /// Run_Left_4, and Run_Left_10 gives Run_Left_1.
        /// </summary>
        private PlayerCharacterSet.State GetNextRunningState(PlayerMotionState motionState, PlayerCharacterSet.State currentState) {
            PlayerCharacterSet.State nextState = currentState;
            // The facing is read again from motionState, so a direction change mid-run starts the
            // other side's loop at frame 1.
            if(motionState.IsFacingLeft()) {
                if(currentState == PlayerCharacterSet.State.Run_Left_1) {
                    nextState = PlayerCharacterSet.State.Run_Left_2;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Left_2) {
                    nextState = PlayerCharacterSet.State.Run_Left_3;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Left_3) {
                    nextState = PlayerCharacterSet.State.Run_Left_4;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Left_4) {
                    nextState = PlayerCharacterSet.State.Run_Left_5;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Left_5) {
                    nextState = PlayerCharacterSet.State.Run_Left_6;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Left_6) {
                    nextState = PlayerCharacterSet.State.Run_Left_7;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Left_7) {
                    nextState = PlayerCharacterSet.State.Run_Left_8;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Left_8) {
                    nextState = PlayerCharacterSet.State.Run_Left_9;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Left_9) {
                    nextState = PlayerCharacterSet.State.Run_Left_10;
                }
                else {
                    // Covers Run_Left_10 and any pose outside the left running loop.
                    nextState = PlayerCharacterSet.State.Run_Left_1;
                }
            } else {
                // Right-facing running sequence with identical stepping.
                if(currentState == PlayerCharacterSet.State.Run_Right_1) {
                    nextState = PlayerCharacterSet.State.Run_Right_2;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Right_2) {
                    nextState = PlayerCharacterSet.State.Run_Right_3;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Right_3) {
                    nextState = PlayerCharacterSet.State.Run_Right_4;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Right_4) {
                    nextState = PlayerCharacterSet.State.Run_Right_5;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Right_5) {
                    nextState = PlayerCharacterSet.State.Run_Right_6;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Right_6) {
                    nextState = PlayerCharacterSet.State.Run_Right_7;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Right_7) {
                    nextState = PlayerCharacterSet.State.Run_Right_8;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Right_8) {
                    nextState = PlayerCharacterSet.State.Run_Right_9;
                }
                else
                if(currentState == PlayerCharacterSet.State.Run_Right_9) {
                    nextState = PlayerCharacterSet.State.Run_Right_10;
                }
                else {
                    // Covers Run_Right_10 and any pose outside the right running loop.
                    nextState = PlayerCharacterSet.State.Run_Right_1;
                }
            }
            // UpdateFrame stores this in CurrentState, so it becomes the previous state compared
            // against on the next call.
            return nextState;
        }




    }
}
