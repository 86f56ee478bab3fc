/*
 * Keeps the 9 by 9 board as an int matrix and applies the rules of a color-line game: 0 is empty,
 * a positive value is a ball of color 1 to 7, and a negative value is a preview of the next ball.
 * UpdateMatrix runs a turn: it stores an undo copy, moves the ball and removes lines of five or
 * more at the target and at each preview that becomes a ball. When nothing was removed, it adds
 * three previews and checks for game over. Every change is reported to the GameController for the
 * view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Manager.Model;

namespace Line.Game
{
    public class GameLogic
    {
        /// <summary>
        /// Three balls are placed when a game starts, and three previews are added after each turn
        /// that removes nothing. A line needs at least five equal cells to be removed.
        /// </summary>
        private const int INIT_BALL_NUM = 3;
        private const int NEXT_BALL_NUM = 3;
        private const int MAX_COLOR = 7;
        private const int EAT_BALL_LINE_NUM = 5;
   
        private ArrayList listBall;

        public int col = GameConstant.Constant.BOARD_COL;
        public int row = GameConstant.Constant.BOARD_ROW;
        public int score;
        public static bool isLockMode = false;
        public int[,] matrix;
        /// <summary>
        /// Start cell, target cell and color of the current move. GameController fills them from
        /// the two presses, and UpdateMatrix reads them.
        /// </summary>
        public int startX;
        public int startY;
        public int endX;
        public int endY;
        public int values;

        /// <summary>
        /// Entries are pushed in pairs, one matrix copy and one score, so the last element of each
        /// list belongs to the same state. The redo lists follow the same rule.
        /// </summary>
        private ArrayList listUndoMatrix;
        private ArrayList listRedoMatrix;
        private ArrayList listUndoScore;
        private ArrayList listRedoScore;

        GameController controller;
        public GameLogic(GameController controll)
        {
            listUndoMatrix = new ArrayList();
            listUndoScore = new ArrayList();
            listRedoMatrix = new ArrayList();
            listRedoScore = new ArrayList();
            listBall = new ArrayList();
            controller = controll;

            col = GameConstant.Constant.BOARD_COL;
            row = GameConstant.Constant.BOARD_ROW;
            matrix = new int[col,row];
            ResetMatrix();
        }

        /// <summary>
        /// Clears both histories, so undo cannot reach a board from a previous game, then deals a
        /// fresh board.
        /// </summary>
        public void NewGame()
        {
            listUndoScore.Clear();
            listUndoMatrix.Clear();
            listRedoMatrix.Clear();
            listRedoScore.Clear();
            score = 0;
            MakeRandomMatrix(matrix);
        }

        /// <summary>
        /// Pushes an element-by-element copy rather than the matrix itself, because UpdateMatrix
        /// changes matrix in place right after.
        /// </summary>
        public void SaveUndo(){
            int[,] temp = new int[col,row];
            for (int i = 0; i < col; i++)
            {
                for (int j = 0; j < row; j++)
                {
                    temp[i,j] = matrix[i,j];
                }
            }
            listUndoMatrix.Add(temp);
            listUndoScore.Add(score);
        }
        public void SaveGame()
        {
            for (int i=0; i<col; i ++)
            {
                for (int j =0; j < row; j++)
                {
                    // Each cell gets its own key from i + j * row. For example, cell (2, 3) gives
                    // 2 + 27 = 29 and the key Save29. LoadGame reads the same keys back.
                    int point = i + j * row;
                    string save = "Save" + point;
                    DataManager.SaveGame(save, matrix[i, j]);
                }
            }
        }

        public void LoadGame()
        {
            for (int i = 0; i < col; i++)
            {
                for (int j = 0; j < row; j++)
                {
                    int point = i + j * row;
                    string save = "Save" + point;
                    matrix[i, j] = DataManager.GetGame(save);
                }
            }
        }

        public void LoadUndo()
        {
            // The current board is pushed to redo when redo is empty or its top entry differs from
            // the board, so moving back and forth does not stack the same board twice. The top
            // undo matrix and score then replace the current ones and are popped. With an empty
            // undo list, nothing changes.
            if (listUndoMatrix.Count>0)
            {
                bool isEqual = true;
                if (listRedoMatrix.Count > 0)
                {
                    int[,] matrixTempUndo = (int[,])listRedoMatrix[listRedoMatrix.Count - 1];

                    for (int i = 0; i < col; i++)
                    {
                        for (int j = 0; j < row; j++)
                        {
                            if (matrixTempUndo[i, j] != matrix[i, j])
                            {
                                isEqual = false;
                                break;
                            }
                        }
                    }

                }
                else
                {
                    isEqual = false;
                }
                
                
                if (!isEqual)
                {
                    SaveRedo();
                }
                ResetMatrix();
                int[,] matrixTemp = (int[,])listUndoMatrix[listUndoMatrix.Count - 1];
                
                for (int i = 0; i < col; i++)
                {
                    for (int j = 0; j < row; j++)
                    {
                        matrix[i, j] = matrixTemp[i, j];
                    }
                }
                score = (int)listUndoScore[listUndoScore.Count - 1];
                listUndoScore.RemoveAt(listUndoScore.Count - 1);
                // Remove compares arrays by reference, so this drops exactly the array that was
                // just copied, which is the last entry.
                listUndoMatrix.Remove(matrixTemp);
            }
        }

        public void SaveRedo(){
            int[,] temp = new int[col,row];
            for (int i = 0; i < col; i++)
            {
                for (int j = 0; j < row; j++)
                {
                    temp[i,j] = matrix[i,j];
                }
            }
           
            listRedoMatrix.Add(temp);
            Debug.Log ("save score redo : " + score);
            listRedoScore.Add(score);
                
            
        }

        public void LoadRedo(){
            // Mirror of LoadUndo: the board is pushed to undo when undo is empty or its top entry
            // differs, then the top redo matrix and score are restored and popped.
            if (listRedoMatrix.Count > 0)
            {
                bool isEqual = true;
                if (listUndoMatrix.Count > 0)
                {
                    int[,] matrixTempRedo = (int[,])listUndoMatrix[listUndoMatrix.Count - 1];
                    for (int i = 0; i < col; i++)
                    {
                        for (int j = 0; j < row; j++)
                        {
                            if (matrixTempRedo[i, j] != matrix[i, j])
                            {
                                isEqual = false;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    isEqual = false;
                }
                
                if (!isEqual)
                {
                    SaveUndo();
                }
                ResetMatrix();
                int[,] matrixTemp = (int[,])listRedoMatrix[listRedoMatrix.Count-1];
                for (int j = 0; j < col; j++)
                {
                    for (int k = 0; k < row; k++)
                    {
                        // Only non-zero cells are copied. This gives the same board, because
                        // ResetMatrix has just zeroed every cell.
                        if (matrixTemp [j, k] != 0)
                        {
                            matrix[j, k] = matrixTemp[j, k];
                        }
                    }
                }
                score = (int)listRedoScore[listRedoScore.Count - 1];
                listRedoMatrix.Remove(matrixTemp);
                listRedoScore.RemoveAt(listRedoScore.Count - 1);
            }
            
        }


        bool IsInside(int i, int j) {
            // True when (i, j) lies on the board. CheckLine and FindPath call it before they read
            // a neighbour.
            return ((i >= 0) && (i < col) && (j >= 0) && (j < row));
        }

        //update matrix
        public void UpdateMatrix()
        {
            // Records whether any line was removed this turn. New previews are added and game over
            // is checked only when it stays false.
            bool isEat = false;


            // The snapshot is taken before the move, so undo restores the board as it was before
            // this turn; a new move drops what redo kept.
            SaveUndo();
            listRedoMatrix.Clear();
            listRedoScore.Clear();
            // The start cell is emptied and the stored color is written at the target. A negative
            // preview value at the target is overwritten.
            matrix [startX, startY] = 0;
            matrix [endX, endY] = values;

            controller.OnEndMoveBall(null);

            PointList temp = CheckLine(matrix, endX, endY);

            // A run of five or more equal cells through the target is cleared and scores one point
            // per cell; for example, a line of 6 adds 6.
            if (temp.Lenght >= EAT_BALL_LINE_NUM)
            {
                isEat = true;
                //chiem diem
                for (int point = 0; point < temp.Lenght; point++)
                {
                    Point item = temp.List[point];
                    matrix[item.I, item.J] = 0;
                }
                score = score + temp.Lenght;
                Dictionary<string, object> requestCheckPoint = new Dictionary<string, object>();
                requestCheckPoint.Add(GameConstant.Params.POINT_LIST, temp);
                controller.CheckEat(requestCheckPoint);
            } 

            //nếu vẫn còn xuất hiện bi mới
            for (int i = 0; i < col; i++)
            {
                for (int j = 0; j < row; j++)
                {
                    // Every preview becomes a real ball by dropping its sign and is reported to
                    // the view. Each new ball is then checked for a line of its own, which can
                    // also clear cells and add to the score.
                    if (matrix[i, j] < 0)
                    {
                        matrix[i, j] = Mathf.Abs(matrix[i, j]);
                        Dictionary<string, object> requestUpdateBall = new Dictionary<string, object>();
                        requestUpdateBall.Add(GameConstant.Params.POINT, new Point(i,j));
                        controller.UpdateBall(requestUpdateBall);

                        // endX and endY follow the last preview that was promoted, so after this
                        // loop they no longer hold the move's target.
                        endX = i;
                        endY = j;

                      

                        PointList temp1 = CheckLine(matrix, i, j);

                        if (temp1.Lenght >= EAT_BALL_LINE_NUM)
                        {
                            isEat = true;
                            //chiem diem
                            for (int point = 0; point < temp1.Lenght; point++)
                            {
                                Point item = temp1.List[point];
                                matrix[item.I, item.J] = 0;
                            }
                            score = score + temp1.Lenght;


                            requestUpdateBall = new Dictionary<string, object>();
                            requestUpdateBall.Add(GameConstant.Params.POINT_LIST, temp1);
                            controller.CheckEat(requestUpdateBall);
                        }
                    }

                }
            }


            if (!isEat)
            {
                //else nếu isEat là false
                int count = CountEmty (matrix); 
                // When fewer than NEXT_BALL_NUM - 1, that is 2, cells are empty, count is forced
                // to 0 so that IsCheckGameOver does its full scan.
                if (count < NEXT_BALL_NUM - 1)
                {
                    for (int i = 0; i < col; i++)
                    {
                        for (int j = 0; j < row; j++)
                        {
                            if (matrix[i, j] < 0)
                            {
                                matrix[i, j] = Mathf.Abs(matrix[i, j]);
                                Dictionary<string, object> requestUpdateBall = new Dictionary<string, object>();
                                requestUpdateBall.Add(GameConstant.Params.POINT, new Point(i,j));
                                controller.UpdateBall(requestUpdateBall);
                            }

                        }
                    }
                    count = 0;
                }
               

                // Because isLose is static and Cell checks it first, every later click is ignored
                // until the flag is cleared.
                GameConstant.Control.isLose = IsCheckGameOver(count);
                if (GameConstant.Control.isLose)
                {
                    controller.GameOver();
                }

              
                // Places three new previews among the count empty cells. count tells NextAddColor
                // how many choices it draws from.
                NextAddColor(matrix, count);
            }

           


        }

        /// <summary>
        /// Returns false while count is above 0. Otherwise it counts the cells that are empty or
        /// hold a preview and reports game over when at most 2 remain.
        /// </summary>
        private bool IsCheckGameOver(int count){
            if (count > 0)
            {
                return false;
            }else{
                int count1 = 0;
                for (int i = 0; i < col; i++)
                {
                    for (int j = 0; j < row; j++)
                    {
                        if (matrix[i,j] <= 0)
                        {
                            count1++;
                        }
                    }
                }

                if (count1 <= 2)
                {
                    return true;
                }
            }
            return false;
        }

        //Check up Line to destroy balls;
        public PointList CheckLine(int[,] a, int iCenter, int jCenter) {
            // Looks along four axes through the center, (0,1), (1,0), (1,-1) and (1,1), and counts
            // equal neighbours forward and backward, so k + 1 is the run length including the
            // center. After the backward walk, i and j sit one step past the run, so stepping
            // forward k times visits every run cell. Example: center (4,4) with equal cells at j =
            // 2..6 gives forward 2, backward 2 stopping at j = 1, k = 5, and cells (4,2), (4,3),
            // (4,5), (4,6).
            PointList listA = new PointList();
            int[] di = { 0, 1, 1, 1};
            int[] dj = { 1, 0, -1, 1};
            int i, j, s, k;
            int index = 0;
            for (s = 0; s < 4; s++) {
                k = 0;
                i = iCenter;
                j = jCenter;
                while (true) {		        //direct positive
                    i = i + di[s];
                    j = j + dj[s];
                    if (!IsInside(i, j))
                        break;
                    if (a[i, j] != a[iCenter, jCenter])
                        break;
                    k++;
                }
                i = iCenter;
                j = jCenter;
                while (true) {		        //direct negative
                    i = i - di[s];
                    j = j - dj[s];
                    if (!IsInside(i, j))
                        break;
                    if (a[i, j] != a[iCenter, jCenter])
                        break;
                    k++;
                }
                k++; 
                if (k >= EAT_BALL_LINE_NUM)
                {
                    while (k-- > 0) {
                        i = i + di[s];
                        j = j + dj[s];
                        if (i != iCenter || j != jCenter) {
                            Point pl1 = new Point(i, j);
                            listA.List[index] = pl1;
                            index++;
                        }
                    }
                    
                }

            }
            // index counts cells from all axes together, so crossing lines through the center are
            // removed in one go. The center is stored only once, in the last slot.
            if (index > 0)
            {
                Point pl = new Point(iCenter, jCenter);
                listA.List[index] = pl;
                listA.Lenght = index + 1;
            }
            else
            {
                listA.Lenght = 0;
            }
            return listA;
        }

        //reset matrix
        public void ResetMatrix(){
            for (int i = 0; i < col; i++)
            {
                for (int j = 0; j < row; j++)
                {
                    if (matrix[i,j] != 0)
                    {
                        matrix[i,j] = 0;
                    }
                }
            }
        }

        private int GetRandom (int min, int max)
        {
            return Random.Range(min,max);
        }

        //init matrix
        private void MakeRandomMatrix(int[,] a)
        {
            int i, j, p, m , n;
            bool find = false;
            
            for (i = 0; i < col; i++)
            {
                for (j = 0; j < row; j++)
                {
                    a[i, j] = 0;
                }
            }
            // Picks INIT_BALL_NUM distinct cells. Each pass draws n from 1 to p, the current
            // number of empty cells, and takes the n-th empty cell while scanning i then j; p then
            // drops by one. With 81 cells the draws range over 1..81, 1..80 and 1..79. Colors come
            // from Random.Range(1, 8), whose upper bound is exclusive, so 1 to 7.
            p = row * col;
            m = p - INIT_BALL_NUM;
            do
            {
                n = GetRandom(0, p--) + 1;
                find = false;
                for (i = 0; i < col; i++)
                {
                    if (find) break;
                    for (j = 0; j < row; j++)
                    {
                        if (a[i, j] == 0)
                        {
                            n--;
                            if (n == 0)
                            {
                                a[i, j] = GetRandom(1,8);
                                find = true;
                                break;
                            }
                        }
                    }
                }
            } while (p > m);

            int count = CountEmty(a);
            NextAddColor(a, count);
        }

        /// <summary>
        /// Uses the same n-th-empty-cell draw as MakeRandomMatrix, with m starting at count, the
        /// caller's number of empty cells. Each chosen cell gets a negative color as a preview and
        /// is reported through controller.CreateBall with its point and that negative value.
        /// </summary>
        private void NextAddColor(int[,] a, int count)
        {
            int i, p, j, k;
            int m = count;
            bool find = false;
            for (p = 0; p < NEXT_BALL_NUM; p++)
            {

                i = GetRandom(0, m--) + 1;
                find = false;
                for (j = 0; j < col; j++)
                {
                    if (find) break;
                    for (k = 0; k < row; k++)
                    {
                        if (a[j, k] == 0)
                        {
                            i--;
                            if (i == 0)
                            {
                                a[j, k] = -GetRandom (1, 8);

                                    Dictionary<string, object> param = new Dictionary<string, object>();
                                    param.Add(GameConstant.Params.POINT, new Point(j,k));
                                    param.Add(GameConstant.Params.VALUE, a[j,k]);
                                    
									controller.CreateBall(param);

                                find = true;
                                break;
                            }
                        }
                    }
                }

            }
          
        }

        /// <summary>
        /// Counts only cells equal to 0. Previews are negative, so they are not counted as empty.
        /// </summary>
        private int CountEmty(int[,] a)
        {
            int i, j;
            int count = 0;
            for (i = 0; i < col; i++)
            {
                for (j = 0; j < row; j++)
                {
                    if (a[i, j] == 0)
                    {
                        count++;
                    }
                }
            }
            return count;
        }


        /// <summary>
        /// Breadth-first search that starts at the target (i2, j2) and stops when a neighbour is
        /// the start (i1, j1). c and cj hold each reached cell's parent column and row; -1 marks an
        /// unvisited cell and -2 the target. Walking the parents from the start yields the path
        /// already ordered from start to target. Only cells with a &lt;= 0 are entered, so previews
        /// do not block. The start is tested before the bounds and content checks, so its own ball
        /// does not stop the search. Example: from (0,0) to (0,2) through an empty (0,1).
        /// </summary>
        public  PointList FindPath(int[,] a, int i1, int j1, int i2, int j2) {
            PointList listA = new PointList();
            listA.Lenght = 0;
            int[,] c = new int[col, row];
            int[,] cj = new int[col, row];
            int[] qi = new int[col * row];
            int[] qj = new int[col * row];
            int[] di = { 1, 0, -1, 0 };
            int[] dj = { 0, 1, 0, -1 };
            int front = 0, rear = 0;
            int ii, jj, s, i, j;
            for (i = 0; i < col; i++)
                for (j = 0; j < row; j++)
                    c[i, j] = -1;
            qi[0] = i2; qj[0] = j2;
            c[i2, j2] = -2;
            while (front <= rear)
            {
                i = qi[front];
                j = qj[front];
                front++;
                for (s = 0; s < 4; s++)
                {
                    ii = i + di[s];
                    jj = j + dj[s];
                    if (ii == i1 && jj == j1)
                    { // ket thuc tim kiem
                        c[i1, j1] = i;
                        cj[i1, j1] = j;
                        ii = 0;
                        while (true)
                        { // truy tim duong toc tu A den B
                            Point pl = new Point(i1, j1);
                            listA.List[ii] = pl;
                            ii++;
                            s = i1;
                            i1 = c[i1, j1];
                            if (i1 == -2)
                                break;
                            // s holds the column from before it was replaced, so cj is read at the
                            // cell that was just added.
                            j1 = cj[s, j1];
                        }
                        listA.Lenght = ii;
                        return listA;
                    }
                    if (!IsInside(ii, jj))
                        continue;
                    if (c[ii, jj] == -1 && a[ii, jj] <= 0)
                    {
                        rear++;
                        qi[rear] = ii;
                        qj[rear] = jj;
                        c[ii, jj] = i;
                        cj[ii, jj] = j;
                    }
                }
            }


            // Reached when the queue empties without meeting the start; Lenght stays 0.
            return listA; //ko co duong di
        }


    }
}
