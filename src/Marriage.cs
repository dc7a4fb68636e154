/*
 * Enumerates every stable matching between Size men and Size women by backtracking. Matrix, Man
 * and Woman read the size and both preference tables from text files. Space builds the empty match
 * state and the rank tables. Mar starts Try, which gives men partners in order 0, 1, 2, …, uses
 * StabilNii to reject blocking pairs, and prints each complete matching.
 */
using System;
using System.IO;

namespace Braki {
    class Marriage {
        public int[][] PMW;// мужчина:порядок предпочтения женщин
        public int[][] PWM; // женщина:порядок предпочтения мужчин
        public int Size;

        public int[] MMW; // мужчина№: выбранная женщина№
        public int[] MWM; // женщина№:выбранный мужчина№
        public bool[] Single; // false - пара образована, true - пара не образована
        public int[][] RMW;//мужчина№:место, которое женщина№ занимает в его списке
        public int[][] RWM;// женщина№:место, которое мужчина№ занимает в её списке

        /// <summary>
        /// Only the first line is read. Size must be set before Man, Woman or Space run.
        /// </summary>
        public void Matrix() {
            StreamReader sr = new StreamReader("Matrix.txt");
            Size = int.Parse(sr.ReadLine());
        }
        /// <summary>
        /// Each line holds Size space-separated 1-based woman numbers, best first. They are stored
        /// 0-based.
        /// </summary>
        public void Man() {
            PMW = new int[Size][];
            for( int i = 0; i < Size; i++ )
                PMW[i] = new int[Size];
            StreamReader sr = new StreamReader("Man.txt");
            string cs;
            for( int i = 0; i < Size; i++ ) {
                cs = sr.ReadLine();
                string[] str = cs.Split(' ');
                for( int j = 0; j < Size; j++ )
                    PMW[i][j] = int.Parse(str[j]) - 1;
            }

        }
        public void Woman() {
            PWM = new int[Size][];
            for( int i = 0; i < Size; i++ )
                PWM[i] = new int[Size];

            StreamReader sr = new StreamReader("Woman.txt");
            string cs;
            for( int i = 0; i < Size; i++ ) {
                cs = sr.ReadLine();
                string[] str = cs.Split(' ');
                for( int j = 0; j < Size; j++ )
                    PWM[i][j] = int.Parse(str[j]) - 1;
            }
        }
        /// <summary>
        /// Inverts the preference lists into rank lookups. For PMW[0]={1,0}, RMW[0][1]=0 and
        /// RMW[0][0]=1.
        /// </summary>
        public void Init() {
            RMW = new int[Size][];
            RWM = new int[Size][];
            for( int i = 0; i < Size; i++ ) {
                RMW[i] = new int[Size];
                RWM[i] = new int[Size];
            }
            for( int i = 0; i < Size; i++ )
                for( int j = 0; j < Size; j++ ) {
                    RMW[i][PMW[i][j]] = j;
                    RWM[i][PWM[i][j]] = j;
                }

        }
        /// <summary>
        /// Must run after Man and Woman, because Init reads PMW and PWM. All women start single.
        /// </summary>
        public void Space() {
            MMW = new int[Size];
            MWM = new int[Size];
            Single = new bool[Size];
            for( int i = 0; i < Size; i++ )
                Single[i] = true;
            Init();
        }
        /// <summary>
        /// rd is nw's position in nm's list. Returns false if pairing nm with nw would create a
        /// blocking pair with someone already matched.
        /// </summary>
        public bool StabilNii(int nm,int nw, int rd) {
            int d = 0;
            bool Stabil=true;
            // Checks each woman nm prefers to nw: if she is taken and ranks nm above her husband,
            // the match is unstable.
            while((Stabil==true) && ((d<rd))) {
                int rw = PMW[nm][d++];
                if(Single[rw]==false && RWM[rw][nm] < RWM[rw][MWM[rw]]) {
                    Stabil = false;
                }
            }
            d = 0;
            int rm = RWM[nw][nm];
            while((Stabil==true) && (d<rm)) {
                int m = PWM[nw][d++];
                // m<nm means m already has a wife, since Try assigns men in ascending order. The
                // check fails if he prefers nw to her.
                if(m<nm && RMW[m][nw]<RMW[m][MMW[m]]) {
                    Stabil = false;
                }
            }
            return Stabil;
        }
        /// <summary>
        /// Tries man m with each free, stable woman in his preference order. It then recurses to
        /// the next man, or prints once the last man is matched.
        /// </summary>
        public void Try(int m) {
            for( int j = 0; j < Size; j++ ) {
                //выбирает женщину по порядку предпочтения
                int Temp = PMW[m][j];
                if(Single[Temp] && StabilNii(m,Temp,j)) {
                    MMW[m] = Temp;
                    MWM[Temp] = m;
                    Single[Temp] = false;
                    if(m==Size-1) {
                        Print();
                    }
                    else {
                        Try(m+1);
                    }
                    // Frees the woman for the next choice. MMW and MWM keep stale values, but they
                    // are only read for women marked taken and men below m, which are overwritten
                    // first.
                    Single[Temp] = true;
                }
            }
        }
        public void Mar() {
            Try(0);
            if(Count == 0)
                Console.WriteLine("Задача нерешаема");
        }
        public int Count = 0;
        public void Print() {
            Count++;
            if(Count == 1) {
                Console.Write("№ | ");
                for( int i = 1; i <= Size; i++ )
                    Console.Write("m" + i + " ");
                Console.WriteLine();

                // Prints 2*Size+1 pairs of dashes under the header.
                for( int i = 0; i < 2*Size+1; i++ )
                    Console.Write("--");

                Console.WriteLine();
            }

            Console.Write(Count + " | ");
            for( int i = 0; i < Size; i++ )
                Console.Write("{0}  ", MMW[i] + 1);
            Console.WriteLine();
        }
        /// <summary>
        /// The call order matters: size first, then both tables, then the state, then the search.
        /// </summary>
        static void Main() {
            Marriage MT = new Marriage();
            MT.Matrix();
            MT.Man();
            MT.Woman();
            MT.Space();
            MT.Mar();
        }

    }
}
