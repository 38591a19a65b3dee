/*
 * Builds a random list of path directions without placing any objects. Generate starts facing
 * Forward and, on each step, appends the current direction and then lets the handler for that
 * direction pick the next one. The instance fields countForward and countHorizontal cap how long
 * straight and horizontal runs last, and those handlers share them. After the loop, one or two
 * closing entries make the path end straight with Finish.
 */
using System.Collections.Generic;

namespace Assets.Scripts.World
{
    public class WayCreator
    {
        /// <summary>
        /// Used with &gt;= in Forward, this allows at most three Forward entries in a row: counts 0
        /// and 1 let the run continue, and count 2 forces a turn.
        /// </summary>
        private const int FORWARD_MAX = 2;
        /// <summary>
        /// Horizontal runs follow the same pattern: counts 0 and 1 continue, count 2 forces the
        /// exit, so a run holds at most three horizontal entries.
        /// </summary>
        private const int HORIZONTAL_MAX = 2;
        /// <summary>
        /// Generate does not reset these counters, so a later call on the same instance starts from
        /// the counts left by the previous call.
        /// </summary>
        private int countForward = 0;
        private int countHorizontal = 0;
        private Direction _direction;

        /// <summary>
        /// levelLength must be at least 1. With 0 the loop adds nothing, and reading the last
        /// element throws ArgumentOutOfRangeException.
        /// </summary>
        public List<Direction> Generate(int levelLength)
        {
            List<Direction> result = new List<Direction>();

            _direction = Direction.Forward;

            for (int i = 0; i < levelLength; i++)
            {
                // The current direction is appended before the next one is chosen, so the first
                // entry is always Forward and the direction picked in the final iteration is
                // dropped.
                result.Add(_direction);

                switch (_direction)
                {
                    case Direction.Forward:
                        Forward();
                        break;
                    case Direction.ForwardToRight:
                        ForwardToRight();
                        break;
                    case Direction.ForwardToLeft:
                        ForwardToLeft();
                        break;
                    case Direction.LeftToForward:
                        LeftToForward();
                        break;
                    case Direction.RightToForward:
                        RightToForward();
                        break;
                    case Direction.LeftHorizontal:
                        LeftHorizontal();
                        break;
                    case Direction.RightHorizontal:
                        RightHorizontal();
                        break;
                }
            }

            //завершение
            switch (result[result.Count - 1])
            {
                // A path ending in a left bend or left run gets LeftToForward before Finish, and
                // the right side gets RightToForward. A last value with no case here adds nothing.
                case Direction.Forward:
                case Direction.LeftToForward:
                case Direction.RightToForward:
                    result.Add(Direction.Finish);
                    break;
                case Direction.ForwardToLeft:
                case Direction.LeftHorizontal:
                    result.Add(Direction.LeftToForward);
                    result.Add(Direction.Finish);
                    break;
                case Direction.ForwardToRight:
                case Direction.RightHorizontal:
                    result.Add(Direction.RightToForward);
                    result.Add(Direction.Finish);
                    break;
            }


            return result;
        }

        private void Forward()
        {
            // A first GetRandom(2) result of 0, or a full count, starts a turn, and a second
            // GetRandom(2) call then picks the side.
            int value = Common.Utility.GetRandom(2);

            // прямо
            if (value == 0 || countForward >= FORWARD_MAX)
            {
                countForward = 0;
                // направо или налево
                if (Common.Utility.GetRandom(2) == 0)
                    _direction = Direction.ForwardToLeft;
                else
                    _direction = Direction.ForwardToRight;
            }
            else
            {
                _direction = Direction.Forward;
                countForward++;
            }
        }

        private void ForwardToLeft()
        {
            if (Common.Utility.GetRandom(2) == 0)
                _direction = Direction.LeftToForward;
            else
                _direction = Direction.LeftHorizontal;
        }

        private void ForwardToRight()
        {
            if (Common.Utility.GetRandom(2) == 0)
                _direction = Direction.RightToForward;
            else
                _direction = Direction.RightHorizontal;
        }

        private void LeftToForward()
        {
            // Only a result of 1 bends left again. Any other result returns to Forward, where
            // countForward is still 0 from the turn that began this bend.
            if (Common.Utility.GetRandom(2) == 1)
                _direction = Direction.ForwardToLeft;
            else
                _direction = Direction.Forward;
        }

        private void RightToForward()
        {
            if (Common.Utility.GetRandom(2) == 1)
                _direction = Direction.ForwardToRight;
            else
                _direction = Direction.Forward;
        }

        private void LeftHorizontal()
        {
            // Both horizontal handlers share this counter, but every exit resets it, so each run
            // starts from 0.
            if (countHorizontal >= HORIZONTAL_MAX || Common.Utility.GetRandom(2) == 1)
            {
                _direction = Direction.LeftToForward;
                countHorizontal = 0;
            }
            else
            {
                _direction = Direction.LeftHorizontal;
                countHorizontal++;
            }
        }

        private void RightHorizontal()
        {
            if (countHorizontal >= HORIZONTAL_MAX || Common.Utility.GetRandom(2) == 1)
            {
                _direction = Direction.RightToForward;
                countHorizontal = 0;
            }
            else
            {
                _direction = Direction.RightHorizontal;
                countHorizontal++;
            }
        }
    }
}
