using Microsoft.Xna.Framework;
using System.Collections.Generic;
using Balls.MapObjects;
using Balls.MapObjects.Interfaces;

namespace Balls
{
    /// <summary>
    /// Applies wall clicks to the level grid and raises events so the view can follow every move,
    /// fill, repaint, explosion and removal.
    /// </summary>
    public class GameLogic
    {            
        public delegate void warpInEventHandler(Point warpPosition, Point elementMovedFrom);
        public delegate void warpOutEventHandler(Point warpPosition, Point elementMovedTo);
        public delegate void paintbucketInEventHandler(Point paintbucketPosition, Point elementMovedFrom);
        public delegate void paintbucketOutEventHandler(Point paintbucketPosition, Point elementMovedTo);
        public delegate void paintBallEventHandler(Point ballPosition, Point paintbucketPosition, Constants.BallColors previousColor, Constants.BallColors newColor);
        public delegate void separatorInEventHandler(Point separatorPosition, Point elementMovedFrom);
        public delegate void separatorOutEventHandler(Point separatorPosition, Point elementMovedTo);
        public delegate void bombExplodedEventHandler(List<Point> points);
        public delegate void valueBallsEventHandler(List<Point> points, Constants.BallColors ballColor);
        public delegate void swappingElementEventHandler(Point elementMovedFrom, Point elementMovedTo);
        public delegate void gameIsOverEventHandler();

        public event warpInEventHandler warpIn;
        public event warpOutEventHandler warpOut;
        public event paintbucketInEventHandler paintbucketIn;
        public event paintBallEventHandler paintBall;
        public event paintbucketOutEventHandler paintbucketOut;
        public event separatorInEventHandler separatorIn;
        public event separatorOutEventHandler separatorOut;
        public event bombExplodedEventHandler bombExploded;
        public event valueBallsEventHandler valueBalls;
        public event swappingElementEventHandler swappingElement;
        public event gameIsOverEventHandler gameIsOver;

        private Level level;

        /// <summary>
        /// The value names give the direction the elements travel, not the side the clicked wall is
        /// on.
        /// </summary>
        private enum MOVEDIRECTION
        {            
            BOTTOMUP = 1,
            TOPDOWN = 2,
            LEFTRIGHT = 3,
            RIGTHLEFT = 4,
        }        

        public GameLogic(Level level)
        {
            this.level = level;
            // The subscription lets queued ball groups be removed once the moving elements have
            // stopped.
            level.elementsWereMoved += new Level.elementsWereMovedEventHandler(elementsWereMoved);
        }
        
        /// <summary>
        /// this functon is called, when the set of moving elements has stopped. 
        /// so we can remove the balls from the map that have to be removed
        /// and afterwards check, if the game has made to a gameOver status
        /// with no balls left on the map
        /// </summary>
        private void elementsWereMoved()
        {            
            // Groups queued during the moves are cleared here, after the animation has ended, so
            // the balls stay visible while they move.
            for (int i = 0; i < ballsToRemoveFromMap.Count; i++)
            {
                removeBallsFromMap(ballsToRemoveFromMap[i]);
            }
            ballsToRemoveFromMap.Clear();
            // gameOver runs only after the removal, so balls cleared in this round count as gone.
            gameOver();
        }


        /// <summary>
        /// handles the event when a wall was clicked.
        /// </summary>
        /// <param name="Position">the position of the wall, that was clicked on</param>
        public void WallClicked(Point Position)
        {
            IElement wall = level.TileMapObjectArray[Position.X, Position.Y];
            // The cast throws if the clicked cell is not a Wall, so callers must pass only wall
            // positions.
            Wall cwall = (Wall)wall;
            
            //all balls on the map shall be moved now, so clear the list for bombs too, that
            //should explode in this round!
            nextBombsToExplode.Clear();
            // For MoveAll the four sweeps run one after another on the same grid, in the order
            // down, left, right, up. A later sweep sees the cells as the earlier ones left them,
            // so changing this order changes the result of a click.
            switch (cwall.WallAction)
            {
                case (Constants.WallActions.MoveAll):
                    MoveDown(wall.Position);
                    MoveLeft(wall.Position);
                    MoveRight(wall.Position);
                    MoveUp(wall.Position);
                    break;
                case (Constants.WallActions.MoveDown):
                    MoveDown(wall.Position);
                    break;
                case (Constants.WallActions.MoveLeft):
                    MoveLeft(wall.Position);
                    break;
                case (Constants.WallActions.MoveRight):
                    MoveRight(wall.Position);
                    break;
                case (Constants.WallActions.MoveUp):
                    MoveUp(wall.Position);
                    break;
                case (Constants.WallActions.None):
                    break;
            }
            // This runs before the deferred ball removal, so an explosion can clear cells whose
            // balls are still listed in ballsToRemoveFromMap; removeBallsFromMap leaves those out.
            bombExplode(nextBombsToExplode);

            //if no animation shall be shown, remove the balls instantanously.
            //otherwise they will be removed in "elementWereMoved"-event
            if (Constants.Animate == false)
            {
                for (int i = 0; i < ballsToRemoveFromMap.Count; i++)
                {
                    removeBallsFromMap(ballsToRemoveFromMap[i]);
                }
                ballsToRemoveFromMap.Clear();
            }

            //check the balls to see if the level is over
            gameOver();
        }


        /// <summary>
        /// move all elements from topdown, if there is a wall (or wall like element) in its
        /// way. e.g. if there is a wack in the way, it will be moved, as long as no other ball it on
        /// the way, that is not to move.
        /// </summary>
        /// <param name="Position">the position of the clicked wall</param>
        private void MoveDown(Point Position)
        {            
            int distance = getDistanceNextWall(Position, MOVEDIRECTION.TOPDOWN);
            if (distance == 0)
            {
                return;
            }
            // The target lies distance cells below the wall; for example, a wall at Y = 2 with
            // distance 3 gives an end row of Y = 5.
            MoveElements(Position, new Point(Position.X, Position.Y + distance), MOVEDIRECTION.TOPDOWN);
        }


        /// <summary>
        /// move all elements from right to left, if there is a wall (or wall like element) in its
        /// way. e.g. if there is a wack in the way, it will be moved, as long as no other ball it on
        /// the way, that is not to move.
        /// </summary>
        /// <param name="Position">the position of the clicked wall</param>
        private void MoveLeft(Point Position)
        {            
            int distance = getDistanceNextWall(Position, MOVEDIRECTION.RIGTHLEFT);            
            if (distance == 0)
            {
                return;
            }
            // The target lies distance cells to the left of the wall; for example, a wall at X = 6
            // with distance 4 gives an end column of X = 2.
            MoveElements(Position, new Point(Position.X - distance, Position.Y), MOVEDIRECTION.RIGTHLEFT);
        }



        /// <summary>
        /// move all elements from left to right, if there is a wall (or wall like element) in its
        /// way. e.g. if there is a wack in the way, it will be moved, as long as no other ball it on
        /// the way, that is not to move.
        /// </summary>
        /// <param name="Position">the position of the clicked wall</param>
        private void MoveRight(Point Position)
        {            
            int distance = getDistanceNextWall(Position, MOVEDIRECTION.LEFTRIGHT);
            if (distance == 0)
            {
                return;
            }
            // The target lies distance cells to the right of the wall; for example, a wall at X =
            // 0 with distance 3 gives an end column of X = 3.
            MoveElements(Position, new Point(Position.X + distance, Position.Y), MOVEDIRECTION.LEFTRIGHT);
        }



        /// <summary>
        /// move all elements from from bottom to up, if there is a wall (or wall like element) in its
        /// way. e.g. if there is a wack in the way, it will be moved, as long as no other ball it on
        /// the way, that is not to move.
        /// </summary>
        /// <param name="Position">the position of the clicked wall</param>
        private void MoveUp(Point Position)
        {
            int distance = getDistanceNextWall(Position, MOVEDIRECTION.BOTTOMUP);
            if (distance == 0)
            {
                return;
            }
            // The target lies distance cells above the wall; for example, a wall at Y = 5 with
            // distance 3 gives an end row of Y = 2.
            MoveElements(Position, new Point(Position.X, Position.Y - distance), MOVEDIRECTION.BOTTOMUP);
        }



        /// <summary>
        /// searches for the walls or wall like elements from the position
        /// of the clicked wall in any direction. counts the number of elements,
        /// than can be moved in the direction, so that the elements does not cross
        /// any border or wall
        /// </summary>
        /// <param name="Position">position of the clicked wall</param>
        /// <param name="direction">direction, where one wants to search for the next wall / wall like element</param>
        /// <returns>the distance of elements that can be moved</returns>
        private int getDistanceNextWall(Point Position, MOVEDIRECTION direction)
        {
            // The result counts the free cells between the clicked wall and the first Wall, the
            // first Warp whose partner is already filled, or the grid edge. Balls, buckets and
            // separators count as free. For example, a wall at Y = 5 with a Wall at Y = 1 gives 3
            // for BOTTOMUP (rows 4, 3 and 2). A clicked wall on the edge it would push away from
            // gives 0.
            int distance = 0;
            int newPosX = Position.X;
            int newPosY = Position.Y;

            switch(direction)
            {
                case(MOVEDIRECTION.BOTTOMUP):
                    //if the clicked wall is at the bottom, stop moving elements
                    if (newPosY != 0)
                    {
                        newPosY--;
                        while (newPosY >= 0)
                        {
                            if (level.TileMapObjectArray[newPosX, newPosY] is Wall)
                            {
                                break; //there is a wall in the way 
                            }
                            else if (level.TileMapObjectArray[newPosX, newPosY] is Warp)
                            {
                                //in the way is a warp, the balls can be moved into they, 
                                //if they are the to the warp and the warp is not filled
                                Warp warp = (Warp)level.TileMapObjectArray[newPosX, newPosY];
                                // The partner's fill state is checked, not this warp's, because a
                                // ball entering here is stored in the partner cell.
                                if (warp.warpPartner.isFilled)
                                {
                                    break; // if the warp it filled already, it brakes the move
                                }
                                else
                                {
                                    distance++;
                                    newPosY--;
                                }
                            }
                            else
                            {
                                distance++;
                                newPosY--;
                            }
                        }
                    }
                    break;
                case (MOVEDIRECTION.LEFTRIGHT):
                    // The last column has no cells to its right, so the distance stays 0 there.
                    if (newPosX != level.TileMapObjectArray.GetLength(0) - 1)
                    {
                        newPosX++;
                        while (newPosX < level.TileMapObjectArray.GetLength(0))
                        {
                            if (level.TileMapObjectArray[newPosX, newPosY] is Wall)
                            {
                                break;
                            }
                            else if (level.TileMapObjectArray[newPosX, newPosY] is Warp)
                            {
                                //in the way is a warp, the balls can be moved into they, 
                                //if they are the to the warp and the warp is not filled
                                Warp warp = (Warp)level.TileMapObjectArray[newPosX, newPosY];
                                if (warp.warpPartner.isFilled)
                                {
                                    break; // if the warp it filled already, it brakes the move
                                }
                                else
                                {
                                    distance++;
                                    newPosX++;
                                }
                            }
                            else
                            {
                                distance++;
                                newPosX++;
                            }
                        }
                    }
                    break;
                case (MOVEDIRECTION.RIGTHLEFT):
                    //if the clicked wall is the left, stop moving elements
                    if (newPosX != 0)
                    {
                        newPosX--;
                        while (newPosX >= 0)
                        {
                            if (level.TileMapObjectArray[newPosX, newPosY] is Wall)
                            {
                                break;
                            }
                            else if (level.TileMapObjectArray[newPosX, newPosY] is Warp)
                            {
                                //in the way is a warp, the balls can be moved into they, 
                                //if they are the to the warp and the warp is not filled
                                Warp warp = (Warp)level.TileMapObjectArray[newPosX, newPosY];
                                if (warp.warpPartner.isFilled)
                                {
                                    break; // if the warp it filled already, it brakes the move
                                }
                                else
                                {
                                    distance++;
                                    newPosX--;
                                }
                            }
                            else
                            {
                                distance++;
                                newPosX--;
                            }
                        }
                    }
                    break;
                case (MOVEDIRECTION.TOPDOWN):
                    // The last row has no cells below it, so the distance stays 0 there.
                    if (newPosY != level.TileMapObjectArray.GetLength(1) - 1)
                    {
                        newPosY++;
                        while (newPosY < level.TileMapObjectArray.GetLength(1))
                        {
                            if (level.TileMapObjectArray[newPosX, newPosY] is Wall)
                            {
                                break;
                            }
                            else if (level.TileMapObjectArray[newPosX, newPosY] is Warp)
                            {
                                //in the way is a warp, the balls can be moved into they, 
                                //if they are the to the warp and the warp is not filled
                                Warp warp = (Warp)level.TileMapObjectArray[newPosX, newPosY];
                                if (warp.warpPartner.isFilled)
                                {
                                    break; // if the warp it filled already, it brakes the move
                                }
                                else
                                {
                                    distance++;
                                    newPosY++;
                                }
                            }
                            else
                            {
                                distance++;
                                newPosY++;
                            }
                        }
                    }
                    break;                
            }
            return distance;
        }



        /// <summary>
        /// move all elements from the start position to the end position in the 
        /// given direction
        /// </summary>
        /// <param name="startPosition">the start position of the move</param>
        /// <param name="endPosition">the end position of the move</param>
        /// <param name="direction">the direction of the move</param>
        private void MoveElements(Point startPosition, Point endPosition, MOVEDIRECTION direction)
        {
            // Swaps run from the far end back toward the wall, so every element moves exactly one
            // cell per click instead of being carried along several times. For example, BOTTOMUP
            // with a wall at Y = 5 and an end at Y = 2 swaps (X,3) into (X,2), then (X,4) into
            // (X,3). With a distance of 1 the loop bounds leave no swap to do.
            switch (direction)
            {
                case(MOVEDIRECTION.BOTTOMUP):
                    // The loop stops at start.Y - 2 so that i + 1 never reaches the wall cell
                    // itself. The wall never takes part in a swap.
                    for (int i = endPosition.Y; i <= startPosition.Y - 2; i++)
                    {
                        swapElements(new Point(startPosition.X, i + 1), new Point(startPosition.X, i));
                    }
                    break;
                case (MOVEDIRECTION.LEFTRIGHT):
                    // This mirrors the BOTTOMUP case; i - 1 never reaches the wall column at
                    // startPosition.X.
                    for (int i = endPosition.X; i >= startPosition.X + 2; i--)
                    {
                        swapElements(new Point(i - 1, startPosition.Y), new Point(i, startPosition.Y));
                    }
                    break;
                case (MOVEDIRECTION.RIGTHLEFT):
                    for (int i = endPosition.X; i <= startPosition.X -2; i++)
                    {                        
                        swapElements(new Point(i +1, startPosition.Y), new Point(i, startPosition.Y));
                    }
                    break;
                case (MOVEDIRECTION.TOPDOWN):
                    // This mirrors the LEFTRIGHT case along Y; i - 1 never reaches the wall row at
                    // startPosition.Y.
                    for (int i = endPosition.Y; i >= startPosition.Y +2; i--)
                    {                        
                        swapElements(new Point(startPosition.X, i - 1), new Point(startPosition.X, i));
                    }
                    break;
            }            
        }




        /// <summary>
        /// move the balls and all other possible elements 
        /// e.g. from one position to the other (swap), multiple possibillities possible: 
        /// If the first element is static:
        ///     if the static element can hold a ball, it will be moved instead of the static
        ///     element: e.g. static bucket gets filled with a ball.
        ///     all other cases: nothing is moved, so the ball usually is just swapped with
        ///     the static element        
        /// </summary>
        /// <param name="pos1">your position</param>
        /// <param name="pos2">the position you want to move an element to</param>
        private void swapElements(Point pos1, Point pos2)
        {
            //first not empty
            if (!(level.TileMapObjectArray[pos1.X, pos1.Y] is Empty))
            {
                //move an element from pos1 to pos2
                if (level.TileMapObjectArray[pos2.X, pos2.Y] is Empty)
                {
                    // Static elements such as warps, buckets and separators never leave their
                    // cell. Only the element they hold moves out, and an empty static container
                    // moves nothing.
                    if (level.TileMapObjectArray[pos1.X, pos1.Y].IsStatic)
                    {
                        if (level.TileMapObjectArray[pos1.X, pos1.Y] is IElementContainer)
                        {
                            IElementContainer container = (IElementContainer)(level.TileMapObjectArray[pos1.X, pos1.Y]);
                            if (container.isFilled)
                            {                                
                                // The held element now takes the free cell, and the container
                                // keeps a fresh Empty marker at its own position.
                                level.TileMapObjectArray[pos2.X, pos2.Y] = container.filledWith;
                                level.TileMapObjectArray[pos2.X, pos2.Y].Position = pos2;
                                container.filledWith = new Empty(pos1);
                                //reduce the countdown of a bomb on the way out
                                reduceBombCountdown(pos2);

                                // The type test runs on the container still at pos1, because only
                                // its content was moved out.
                                if (level.TileMapObjectArray[pos1.X, pos1.Y] is Warp)
                                {
                                    if (warpOut != null)
                                        warpOut(pos1, pos2);
                                }
                                else if (level.TileMapObjectArray[pos1.X, pos1.Y] is Paintbucket)
                                {
                                    if (paintbucketOut != null)
                                        paintbucketOut(pos1, pos2);
                                }
                                else if (level.TileMapObjectArray[pos1.X, pos1.Y] is Separator)
                                {
                                    if (separatorOut != null)
                                        separatorOut(pos1, pos2);
                                }

                                valueBallsCloseToPosition(pos2);
                            }
                        }
                    }
                    else
                    {                        
                        // Both Position values are updated to match the swapped slots, so each
                        // element keeps reporting the cell it sits in.
                        level.TileMapObjectArray[pos2.X, pos2.Y].Position = pos1;
                        level.TileMapObjectArray[pos1.X, pos1.Y].Position = pos2;
                        IElement temp = level.TileMapObjectArray[pos2.X, pos2.Y];
                        level.TileMapObjectArray[pos2.X, pos2.Y] = level.TileMapObjectArray[pos1.X, pos1.Y];
                        level.TileMapObjectArray[pos1.X, pos1.Y] = temp;
                        // The event fires only after the grid holds the new layout, so handlers
                        // read the moved element at pos2.
                        if (swappingElement != null)
                            swappingElement(pos1, pos2);
                        

                        //reduce the countdown of a bomb on the way in
                        reduceBombCountdown(pos2);
                        valueBallsCloseToPosition(pos2);
                    }
                }
                //first not empty, second = warp (not empty)
                else if (level.TileMapObjectArray[pos2.X, pos2.Y] is Warp)
                {
                    // A movable element enters the warp but is stored in the partner warp, so
                    // countdown and matching use the partner's cell, not pos2.
                    if (!level.TileMapObjectArray[pos1.X, pos1.Y].IsStatic)
                    {
                        if (!((Warp)level.TileMapObjectArray[pos2.X, pos2.Y]).warpPartner.isFilled)
                        {
                            //copy the positon for the filled ball befor it gets changed by setting it as filledWith of 
                            //the warp partner
                            Point newPosition = ((Warp)level.TileMapObjectArray[pos2.X, pos2.Y]).warpPartner.Position;
                            ((Warp)level.TileMapObjectArray[pos2.X, pos2.Y]).warpPartner.filledWith = level.TileMapObjectArray[pos1.X, pos1.Y];
                            ((Warp)level.TileMapObjectArray[pos2.X, pos2.Y]).warpPartner.filledWith.Position = newPosition;
                            level.TileMapObjectArray[pos1.X, pos1.Y] = new Empty(pos1);

                            if (warpIn != null)
                                warpIn(pos2, pos1);

                            //reduce the countdown of a bomb on the way in
                            reduceBombCountdown(newPosition);
                            valueBallsCloseToPosition(newPosition);
                        }
                    }
                    else
                    {
                        //check if the element from pos1 is an element-container with vonctne ball, if so
                        //we can fill the warp with this element!
                        if (((IElementContainer)level.TileMapObjectArray[pos1.X, pos1.Y]).isFilled)
                        {
                            if (!((Warp)level.TileMapObjectArray[pos2.X, pos2.Y]).warpPartner.isFilled)
                            {
                                Point newPosition = ((Warp)level.TileMapObjectArray[pos2.X, pos2.Y]).warpPartner.Position;
                                ((Warp)level.TileMapObjectArray[pos2.X, pos2.Y]).warpPartner.filledWith = 
                                    ((IElementContainer)level.TileMapObjectArray[pos1.X, pos1.Y]).filledWith;
                                ((Warp)level.TileMapObjectArray[pos2.X, pos2.Y]).warpPartner.filledWith.Position = newPosition;
                                ((IElementContainer)level.TileMapObjectArray[pos1.X, pos1.Y]).filledWith = new Empty(pos1);

                                if (warpIn != null)
                                    warpIn(pos2, pos1);

                                //reduce the countdown of a bomb on the way in
                                reduceBombCountdown(newPosition);

                                valueBallsCloseToPosition(newPosition);
                            }
                        }
                    }

                }
                //first not empty, second = paintbucket
                else if (level.TileMapObjectArray[pos2.X, pos2.Y] is Paintbucket)
                {
                    if (!level.TileMapObjectArray[pos1.X, pos1.Y].IsStatic)
                    {
                        // A filled bucket blocks entry, so the element stays at pos1.
                        if (!((Paintbucket)level.TileMapObjectArray[pos2.X, pos2.Y]).isFilled)
                        {
                            //if the filledWith since now is a ball nd therefore will be painted
                            //raise the delegate
                            if (level.TileMapObjectArray[pos1.X, pos1.Y] is Ball)
                            {
                                // The colour changes before the ball is moved, so paintBall
                                // reports pos1 as the ball position and both the old and new
                                // colour.
                                Ball ball = (Ball)level.TileMapObjectArray[pos1.X, pos1.Y];
                                Constants.BallColors prevColor = ball.Color;
                                ball.Color = ((Paintbucket)level.TileMapObjectArray[pos2.X, pos2.Y]).Color;
                                if (paintBall != null)
                                    paintBall(pos1, pos2, prevColor, ball.Color);
                            }
                            ((Paintbucket)level.TileMapObjectArray[pos2.X, pos2.Y]).filledWith = level.TileMapObjectArray[pos1.X, pos1.Y];
                            ((Paintbucket)level.TileMapObjectArray[pos2.X, pos2.Y]).filledWith.Position = pos2;
                            level.TileMapObjectArray[pos1.X, pos1.Y] = new Empty(pos1);

                            if (paintbucketIn != null)
                                paintbucketIn(pos2, pos1);

                            //reduce the countdown of a bomb on the way in
                            reduceBombCountdown(pos2);
                            valueBallsCloseToPosition(pos2);
                        }
                    }
                    else
                    {
                        //check if the pos1-element has a filled IElementContainer
                        if (((IElementContainer)level.TileMapObjectArray[pos1.X, pos1.Y]).isFilled)
                        {
                            //if in the filledWith is a ball, set this ball to the  color of the paintbucket!
                            if (((IElementContainer)level.TileMapObjectArray[pos1.X, pos1.Y]).filledWith is Ball)
                            {
                                // The ball taken out of a neighbouring container is repainted too,
                                // so a ball passing from one container into a bucket always takes
                                // the bucket's colour.
                                Ball ball = (Ball)((IElementContainer)level.TileMapObjectArray[pos1.X, pos1.Y]).filledWith;
                                Constants.BallColors prevColor = ball.Color;
                                ball.Color = ((Paintbucket)level.TileMapObjectArray[pos2.X, pos2.Y]).Color;
                                //change the color of the ball and raise the event
                                if (paintBall != null)
                                    paintBall(pos1, pos2, prevColor, ball.Color);
                            }


                            ((Paintbucket)level.TileMapObjectArray[pos2.X, pos2.Y]).filledWith = ((IElementContainer)level.TileMapObjectArray[pos1.X, pos1.Y]).filledWith;
                            ((Paintbucket)level.TileMapObjectArray[pos2.X, pos2.Y]).filledWith.Position = pos2;
                            ((IElementContainer)level.TileMapObjectArray[pos1.X, pos1.Y]).filledWith = new Empty(pos1);

                            if (paintbucketIn != null) 
                                paintbucketIn(pos2,pos1);

                            //reduce the countdown of a bomb on the way in
                            reduceBombCountdown(pos2);
                            valueBallsCloseToPosition(pos2);
                        }
                    }
                }
                //first not empty, second = Separator
                else if (level.TileMapObjectArray[pos2.X, pos2.Y] is Separator)
                {
                    //the move is only allowed, if the separator is NOT filled
                    if (!((Separator)level.TileMapObjectArray[pos2.X, pos2.Y]).isFilled)
                    {
                        //if first is ball with colored as the separator
                        if (level.TileMapObjectArray[pos1.X, pos1.Y] is Ball)
                        {
                            // A ball of a different colour stays where it is and no event fires.
                            if (((Ball)(level.TileMapObjectArray[pos1.X, pos1.Y])).Color == ((Separator)(level.TileMapObjectArray[pos2.X, pos2.Y])).Color)
                            {
                                ((Separator)(level.TileMapObjectArray[pos2.X, pos2.Y])).filledWith = level.TileMapObjectArray[pos1.X, pos1.Y];
                                ((Separator)(level.TileMapObjectArray[pos2.X, pos2.Y])).filledWith.Position = pos2;
                                level.TileMapObjectArray[pos1.X, pos1.Y] = new Empty(pos1);

                                if (separatorIn != null)
                                    separatorIn(pos2, pos1);

                                valueBallsCloseToPosition(pos2);
                            }
                        }
                        else if (level.TileMapObjectArray[pos1.X, pos1.Y] is IElementContainer)
                        {
                            // Only buckets and separators are compared by their own colour here. A
                            // warp or other container in pos1 never matches, so its content cannot
                            // enter a separator.
                            bool colorEqual = false;
                            if (level.TileMapObjectArray[pos1.X, pos1.Y] is Paintbucket)
                            {
                                if (((Paintbucket)(level.TileMapObjectArray[pos1.X, pos1.Y])).Color == ((Separator)(level.TileMapObjectArray[pos2.X, pos2.Y])).Color)
                                {
                                    colorEqual = true;
                                }
                            }
                            if (level.TileMapObjectArray[pos1.X, pos1.Y] is Separator)
                            {
                                if (((Separator)(level.TileMapObjectArray[pos1.X, pos1.Y])).Color == ((Separator)(level.TileMapObjectArray[pos2.X, pos2.Y])).Color)
                                {
                                    colorEqual = true;
                                }
                            }

                            if (colorEqual && ((IElementContainer)level.TileMapObjectArray[pos1.X, pos1.Y]).isFilled)
                            {
                                ((Separator)(level.TileMapObjectArray[pos2.X, pos2.Y])).filledWith = ((IElementContainer)
                                    level.TileMapObjectArray[pos1.X, pos1.Y]).filledWith;
                                ((Separator)(level.TileMapObjectArray[pos2.X, pos2.Y])).filledWith.Position = pos2;

                                ((IElementContainer)level.TileMapObjectArray[pos1.X, pos1.Y]).filledWith = new Empty(pos1);

                                if (separatorIn != null)
                                    separatorIn(pos2, pos1);

                                valueBallsCloseToPosition(pos2);
                            }
                        }
                    }
                }

            }

        }


        /// <summary>
        /// check if balls close to the position are the same color as the ball on thge position
        /// if so, value the balls --> i.e. delete the balls, the player gets points
        /// </summary>
        /// <param name="pos">test points close to this position</param>
        private void valueBallsCloseToPosition(Point pos)
        {
            // Only the four direct neighbours are compared, not a whole connected group. For
            // example, three balls of one colour in a row, pushed into place at one end, yield
            // only the moved ball and its one neighbour.
            List<Point> points = new List<Point>();
            Ball ball = null;
            if (level.TileMapObjectArray[pos.X, pos.Y] is Ball)
            {
                ball = (Ball)level.TileMapObjectArray[pos.X, pos.Y];
            }
            else if (level.TileMapObjectArray[pos.X, pos.Y] is Warp)
            {
                // The ball may sit inside a warp, separator or bucket, and then its container's
                // cell is the one that is matched and cleared.
                if (((Warp)(level.TileMapObjectArray[pos.X, pos.Y])).filledWith is Ball)
                {
                    ball = (Ball)((Warp)(level.TileMapObjectArray[pos.X, pos.Y])).filledWith;                    
                }
            }
            else if (level.TileMapObjectArray[pos.X, pos.Y] is Separator)
            {
                if (((Separator)(level.TileMapObjectArray[pos.X, pos.Y])).filledWith is Ball)
                {
                    ball = (Ball)((Separator)(level.TileMapObjectArray[pos.X, pos.Y])).filledWith;
                }
            }
            else if (level.TileMapObjectArray[pos.X, pos.Y] is Paintbucket)
            {
                if (((Paintbucket)(level.TileMapObjectArray[pos.X, pos.Y])).filledWith is Ball)
                {
                    ball = (Ball)((Paintbucket)(level.TileMapObjectArray[pos.X, pos.Y])).filledWith;
                }
            }
            

            if (ball != null) //only if there is a ball on the pos, one can search for equal colored balls
            {
                //add the first point
                points.Add(pos);

                // The grid edge is tested before each neighbour is read; cells outside the grid
                // are skipped.
                if (pos.X > 0)
                {                    
                    if (level.TileMapObjectArray[pos.X - 1, pos.Y] is Ball)
                    {                        
                        if (((Ball)(level.TileMapObjectArray[pos.X - 1, pos.Y])).Color == ball.Color)
                        {                            
                            points.Add(new Point(pos.X - 1, pos.Y));
                        }
                    }
                    else if (level.TileMapObjectArray[pos.X - 1, pos.Y] is IElementContainer)
                    {
                        IElementContainer elContainer = (IElementContainer)(level.TileMapObjectArray[pos.X - 1, pos.Y]);
                        if (elContainer.isFilled)
                        {
                            if (elContainer.filledWith is Ball)
                            {
                                if (((Ball)(elContainer.filledWith)).Color == ball.Color)
                                {
                                    points.Add(new Point(pos.X - 1, pos.Y));
                                }
                            }
                        }
                    }
                }
                if (pos.X + 1 < level.TileMapObjectArray.GetLength(0))
                {                    
                    if (level.TileMapObjectArray[pos.X + 1, pos.Y] is Ball)
                    {                        
                        if (((Ball)(level.TileMapObjectArray[pos.X + 1, pos.Y])).Color == ball.Color)
                        {                            
                            points.Add(new Point(pos.X + 1, pos.Y));
                        }
                    }
                    else if (level.TileMapObjectArray[pos.X + 1, pos.Y] is IElementContainer)
                    {
                        IElementContainer elContainer = (IElementContainer)(level.TileMapObjectArray[pos.X + 1, pos.Y]);
                        if (elContainer.isFilled)
                        {
                            if (elContainer.filledWith is Ball)
                            {
                                if (((Ball)(elContainer.filledWith)).Color == ball.Color)
                                {
                                    points.Add(new Point(pos.X + 1, pos.Y));
                                }
                            }
                        }
                    }
                }
                if (pos.Y > 0)
                {                    
                    if (level.TileMapObjectArray[pos.X, pos.Y - 1] is Ball)
                    {                        
                        if (((Ball)(level.TileMapObjectArray[pos.X, pos.Y - 1])).Color == ball.Color)
                        {                            
                            points.Add(new Point(pos.X, pos.Y - 1));
                        }
                    }
                    else if (level.TileMapObjectArray[pos.X, pos.Y - 1] is IElementContainer)
                    {
                        IElementContainer elContainer = (IElementContainer)(level.TileMapObjectArray[pos.X, pos.Y - 1]);
                        if (elContainer.isFilled)
                        {
                            if (elContainer.filledWith is Ball)
                            {
                                if (((Ball)(elContainer.filledWith)).Color == ball.Color)
                                {
                                    points.Add(new Point(pos.X, pos.Y - 1));
                                }
                            }                            
                        }
                    }                    
                }
                if (pos.Y + 1 < level.TileMapObjectArray.GetLength(1))
                {                    
                    if (level.TileMapObjectArray[pos.X, pos.Y + 1] is Ball)
                    {                        
                        if (((Ball)(level.TileMapObjectArray[pos.X, pos.Y + 1])).Color == ball.Color)
                        {                            
                            points.Add(new Point(pos.X, pos.Y + 1));
                        }
                    }
                    else if (level.TileMapObjectArray[pos.X, pos.Y + 1] is IElementContainer)
                    {
                        IElementContainer elContainer = (IElementContainer)(level.TileMapObjectArray[pos.X, pos.Y + 1]);
                        if (elContainer.isFilled)
                        {
                            if (elContainer.filledWith is Ball)
                            {
                                if (((Ball)(elContainer.filledWith)).Color == ball.Color)
                                {
                                    points.Add(new Point(pos.X, pos.Y + 1));
                                }
                            }
                        }
                    }
                }

                //if points.count < 2, we have nothing equal, so dont do anything
                //if points.count >= 2 we have at least 2 equal balls, that can be removed, so
                //collect them and mark them to remove them after the other balls have been moved
                //all balls wont be moved if all balls have to be moved in one turn!
                if (points.Count > 1)
                {                    
                    ballsToRemoveFromMap.Add(points);
                }                
            }            
        }


        /// <summary>
        /// Clears one matched group. Containers keep their cell and only lose their content, while
        /// plain balls are replaced by Empty.
        /// </summary>
        private void removeBallsFromMap(List<Point> points)
        {
            // A bomb may have cleared cells of the group since it was queued; only the cells that
            // still hold a ball are cleared.
            points = points.FindAll(p => level.TileMapObjectArray[p.X, p.Y] is Ball
                || (level.TileMapObjectArray[p.X, p.Y] as IElementContainer)?.filledWith is Ball);
            if (points.Count == 0)
                return;

            // The colour is read only when a valueBalls handler is attached, and always from the
            // first point of the group.
            if (valueBalls != null)
            {
                Constants.BallColors ballColor;
                //only for warps the balls
                //are triggered. Only valuable for warps, because the can be filled with
                //multiple balls
                if (level.TileMapObjectArray[points[0].X, points[0].Y] is IElementContainer)
                {
                    for (int i = 0; i < points.Count; i++)
                    {
                        // If the group contains a warp and the first cell's container is already
                        // empty, the method returns before clearing any cell of this group.
                        if (level.TileMapObjectArray[points[i].X, points[i].Y] is Warp)
                        {
                            if (((IElementContainer)level.TileMapObjectArray[points[0].X, points[0].Y]).filledWith is Empty)
                            {
                                return;
                            }
                        }
                    }                    
                    // The cast assumes the first container still holds a Ball.
                    ballColor = (((Ball)((IElementContainer)level.TileMapObjectArray[points[0].X, points[0].Y]).filledWith).Color);
                }
                else
                {                    
                    ballColor = (((Ball)level.TileMapObjectArray[points[0].X, points[0].Y]).Color);
                }
                valueBalls(points, ballColor);
            }

            for (int i = 0; i < points.Count; i++)
            {
              // A warp, bucket or separator stays on the map and only its content is emptied.
              if (level.TileMapObjectArray[points[i].X, points[i].Y] is IElementContainer)
              {
                  //if the element is a warp, just the filldWith-object has to be changed
                  Empty empty = new Empty(points[i]);
                  ((IElementContainer)level.TileMapObjectArray[points[i].X, points[i].Y]).filledWith = empty;
              }
              else //otherwise the whole object can be replaced by Empty
              {                  
                    level.TileMapObjectArray[points[i].X, points[i].Y] = new Empty(points[i]);
              }                    
            }
        }


        /// <summary>
        /// Countdown is reduced once for each cell a bomb is moved into or out of, whether it sits
        /// directly in the cell or inside a container.
        /// </summary>
        private void reduceBombCountdown(Point pos)
        {
            if (level.TileMapObjectArray[pos.X, pos.Y] is Bomb)
            {
                if (((Bomb)(level.TileMapObjectArray[pos.X, pos.Y])).minus() == true)
                {
                    // The bomb's cell, not the bomb itself, is queued, so the explosion happens
                    // wherever that cell is when bombExplode runs.
                    nextBombsToExplode.Add(pos);
                }
            }
            else if (level.TileMapObjectArray[pos.X, pos.Y] is IElementContainer)
            {
                //if it is an ElementContainer (e.g. a paintbucket) look if there is a bomb
                if (((IElementContainer)(level.TileMapObjectArray[pos.X, pos.Y])).filledWith is Bomb)
                {                    
                    if (((Bomb)((IElementContainer)(level.TileMapObjectArray[pos.X, pos.Y])).filledWith).minus() == true)
                    {
                        nextBombsToExplode.Add(pos);
                    }
                }
            }
        }


        /// <summary>
        /// Each queued bomb clears its own cell and the four neighbours inside the grid. Walls are
        /// spared, containers stay but lose their content, and any other element becomes Empty.
        /// </summary>
        private void bombExplode(List<Point> points)
        {            
            for (int j = 0; j < points.Count; j++)
            {
               int posX = points[j].X;
               int posY = points[j].Y;
                //posX, +1,y
                //posX - 1 , y
                //posX, posY -1
                //posX, posY + 1
               List<Point> affectedPoints = new List<Point>();

                if (posY + 1 < level.TileMapObjectArray.GetLength(1))
               {                                     
                    // A container stays on the map, so the explosion only empties what it holds.
                    if (level.TileMapObjectArray[posX, posY + 1] is IElementContainer)
                    {
                        ((IElementContainer)(level.TileMapObjectArray[posX, posY + 1])).filledWith = new Empty(posX, posY + 1);
                        affectedPoints.Add(new Point(posX, posY + 1));
                    }
                    //a bomb cant explode walls!
                    else if (!(level.TileMapObjectArray[posX, posY + 1] is Wall))
                    {                        
                        level.TileMapObjectArray[posX, posY + 1] = new Empty(posX, posY +1);
                        affectedPoints.Add(new Point(posX, posY + 1));
                    }
               }
               if (posY > 0)
               {                    
                    if (level.TileMapObjectArray[posX, posY -1] is IElementContainer)
                    {
                        ((IElementContainer)(level.TileMapObjectArray[posX, posY -1])).filledWith = new Empty(posX, posY -1);
                        affectedPoints.Add(new Point(posX, posY - 1));
                    }                                           
                    //a bomb cant explode walls!
                    else if (!(level.TileMapObjectArray[posX, posY - 1] is Wall))
                    {                        
                        level.TileMapObjectArray[posX, posY -1] = new Empty(posX, posY -1);
                        affectedPoints.Add(new Point(posX, posY - 1));
                    }                    
                }
                if (posX > 0)
                {                    
                    if (level.TileMapObjectArray[posX - 1, posY] is IElementContainer)
                    {
                        ((IElementContainer)(level.TileMapObjectArray[posX -1, posY])).filledWith = new Empty(posX -1, posY);
                        affectedPoints.Add(new Point(posX - 1, posY));
                    }
                    //a bomb cant explode walls!
                    else if (!(level.TileMapObjectArray[posX - 1, posY] is Wall))
                    {                        
                        level.TileMapObjectArray[posX -1, posY] = new Empty(posX -1, posY);
                        affectedPoints.Add(new Point(posX - 1, posY));
                    }                    
                }
                if (posX + 1 < level.TileMapObjectArray.GetLength(0))
                {                                        
                    if (level.TileMapObjectArray[posX + 1, posY] is IElementContainer)
                    {
                        ((IElementContainer)(level.TileMapObjectArray[posX + 1, posY])).filledWith = new Empty(posX + 1, posY);
                        affectedPoints.Add(new Point(posX +1, posY));
                    }
                    //a bomb cant explode walls!
                    else if (!(level.TileMapObjectArray[posX + 1, posY] is Wall))
                    {                        
                        level.TileMapObjectArray[posX +1, posY] = new Empty(posX +1, posY);
                        affectedPoints.Add(new Point(posX + 1, posY));
                    }                    
                }
                
                // The bomb's own cell is cleared last, so the reported points list the neighbours
                // first and then the centre.
                if (level.TileMapObjectArray[posX, posY] is IElementContainer)
                {
                    ((IElementContainer)(level.TileMapObjectArray[posX, posY])).filledWith = new Empty(posX, posY);               
                    affectedPoints.Add(new Point(posX, posY));
                }
                //a bomb cant explode walls!
                else if (!(level.TileMapObjectArray[posX, posY] is Wall))
               {                   
                    level.TileMapObjectArray[posX, posY] = new Empty(posX, posY);
                    affectedPoints.Add(new Point(posX, posY));
               }

                //invoke the event, that an explosion has take place
                if (bombExploded != null)
                    bombExploded(affectedPoints);
            }       
        }


        /// <summary>
        /// The scan stops at the first ball found, whether loose on the grid or held in a
        /// container. Bombs and empty containers do not keep the game going.
        /// </summary>
        private bool gameOver()
        {
            for (int i = 0; i <= level.TileMapObjectArray.GetLength(0) - 1; i++)
            {
                for (int j = 0; j <= level.TileMapObjectArray.GetLength(1) - 1; j++)
                {
                    if (level.TileMapObjectArray[i, j] is Ball)
                    {
                        return false;
                    }
                    else if (level.TileMapObjectArray[i, j] is IElementContainer)
                    {
                        if (((IElementContainer)level.TileMapObjectArray[i, j]).filledWith is Ball)
                        {
                            return false;
                        }
                    }
                }
            }
            //the loop was finished, so i need the game is over now!
            if (gameIsOver != null)
                gameIsOver();
            return true;
        }

        /// <summary>
        /// Reading this property also raises gameIsOver when no balls remain.
        /// </summary>
        public bool IsGameOver
        {
            get { return gameOver(); }
        }

        
        /// <summary>
        /// The bomb queue is cleared at the start of every click; the removal queue is cleared
        /// after each removal pass.
        /// </summary>
        List<Point> nextBombsToExplode = new List<Point>();
        List<List<Point>> ballsToRemoveFromMap = new List<List<Point>>();
    }
}
