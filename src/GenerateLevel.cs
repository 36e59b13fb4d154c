/*
 * Builds a fixed 44-by-5 table and randomly shuffles the order of each row. Each row is written as
 * a line of assignment text into a file under Assets, with zero slots dropped. It then writes four
 * more files of 30 lines, each holding a random 0 or 1. Everything runs once in Start, so each
 * play regenerates and overwrites all five files with new random results.
 */
using UnityEngine;
using System; 
using System.IO;


public class GenerateLevel : MonoBehaviour {

	// Use this for initialization
	void Start () {

		// Rows hold up to five values; 0 marks an empty slot, and each row below fills its values
		// from the left.
		int[,] WAVES = new int[44, 5];
		
		WAVES[0, 0] = 4;
		WAVES[0, 1] = 3;
		WAVES[0, 2] = 5;
		WAVES[0, 3] = 2;
		WAVES[0, 4] = 1;
		WAVES[1, 0] = 4;
		WAVES[1, 1] = 3;
		WAVES[1, 2] = 2;
		WAVES[1, 3] = 1;
		WAVES[1, 4] = 0;
		WAVES[2, 0] = 3;
		WAVES[2, 1] = 4;
		WAVES[2, 2] = 2;
		WAVES[2, 3] = 0;
		WAVES[2, 4] = 0;
		WAVES[3, 0] = 3;
		WAVES[3, 1] = 5;
		WAVES[3, 2] = 0;
		WAVES[3, 3] = 0;
		WAVES[3, 4] = 0;
		WAVES[4, 0] = 3;
		WAVES[4, 1] = 5;
		WAVES[4, 2] = 6;
		WAVES[4, 3] = 0;
		WAVES[4, 4] = 0;
		WAVES[5, 0] = 6;
		WAVES[5, 1] = 5;
		WAVES[5, 2] = 4;
		WAVES[5, 3] = 0;
		WAVES[5, 4] = 0;
		WAVES[6, 0] = 7;
		WAVES[6, 1] = 3;
		WAVES[6, 2] = 6;
		WAVES[6, 3] = 3;
		WAVES[6, 4] = 4;
		WAVES[7, 0] = 6;
		WAVES[7, 1] = 7;
		WAVES[7, 2] = 5;
		WAVES[7, 3] = 0;
		WAVES[7, 4] = 0;
		WAVES[8, 0] = 5;
		WAVES[8, 1] = 8;
		WAVES[8, 2] = 7;
		WAVES[8, 3] = 6;
		WAVES[8, 4] = 0;
		WAVES[9, 0] = 6;
		WAVES[9, 1] = 7;
		WAVES[9, 2] = 0;
		WAVES[9, 3] = 0;
		WAVES[9, 4] = 0;
		WAVES[10, 0] = 7;
		WAVES[10, 1] = 8;
		WAVES[10, 2] = 0;
		WAVES[10, 3] = 0;
		WAVES[10, 4] = 0;
		WAVES[11, 0] = 7;
		WAVES[11, 1] = 8;
		WAVES[11, 2] = 9;
		WAVES[11, 3] = 0;
		WAVES[11, 4] = 0;
		WAVES[12, 0] = 6;
		WAVES[12, 1] = 7;
		WAVES[12, 2] = 9;
		WAVES[12, 3] = 0;
		WAVES[12, 4] = 0;
		WAVES[13, 0] = 7;
		WAVES[13, 1] = 8;
		WAVES[13, 2] = 0;
		WAVES[13, 3] = 0;
		WAVES[13, 4] = 0;
		WAVES[14, 0] = 10;
		WAVES[14, 1] = 9;
		WAVES[14, 2] = 8;
		WAVES[14, 3] = 0;
		WAVES[14, 4] = 0;
		WAVES[15, 0] = 9;
		WAVES[15, 1] = 8;
		WAVES[15, 2] = 7;
		WAVES[15, 3] = 0;
		WAVES[15, 4] = 0;
		WAVES[16, 0] = 11;
		WAVES[16, 1] = 10;
		WAVES[16, 2] = 0;
		WAVES[16, 3] = 0;
		WAVES[16, 4] = 0;
		WAVES[17, 0] = 10;
		WAVES[17, 1] = 8;
		WAVES[17, 2] = 9;
		WAVES[17, 3] = 0;
		WAVES[17, 4] = 0;
		WAVES[18, 0] = 10;
		WAVES[18, 1] = 8;
		WAVES[18, 2] = 9;
		WAVES[18, 3] = 0;
		WAVES[18, 4] = 0;
		WAVES[19, 0] = 10;
		WAVES[19, 1] = 11;
		WAVES[19, 2] = 12;
		WAVES[19, 3] = 0;
		WAVES[19, 4] = 0;
		WAVES[20, 0] = 9;
		WAVES[20, 1] = 10;
		WAVES[20, 2] = 11;
		WAVES[20, 3] = 0;
		WAVES[20, 4] = 0;
		WAVES[21, 0] = 11;
		WAVES[21, 1] = 12;
		WAVES[21, 2] = 0;
		WAVES[21, 3] = 0;
		WAVES[21, 4] = 0;
		WAVES[22, 0] = 10;
		WAVES[22, 1] = 11;
		WAVES[22, 2] = 0;
		WAVES[22, 3] = 0;
		WAVES[22, 4] = 0;
		WAVES[23, 0] = 11;
		WAVES[23, 1] = 12;
		WAVES[23, 2] = 13;
		WAVES[23, 3] = 0;
		WAVES[23, 4] = 0;
		WAVES[24, 0] = 13;
		WAVES[24, 1] = 14;
		WAVES[24, 2] = 0;
		WAVES[24, 3] = 0;
		WAVES[24, 4] = 0;
		WAVES[25, 0] = 12;
		WAVES[25, 1] = 11;
		WAVES[25, 2] = 13;
		WAVES[25, 3] = 15;
		WAVES[25, 4] = 0;
		WAVES[26, 0] = 14;
		WAVES[26, 1] = 15;
		WAVES[26, 2] = 0;
		WAVES[26, 3] = 0;
		WAVES[26, 4] = 0;
		WAVES[27, 0] = 13;
		WAVES[27, 1] = 12;
		WAVES[27, 2] = 14;
		WAVES[27, 3] = 16;
		WAVES[27, 4] = 0;
		WAVES[28, 0] = 12;
		WAVES[28, 1] = 14;
		WAVES[28, 2] = 13;
		WAVES[28, 3] = 0;
		WAVES[28, 4] = 0;
		WAVES[29, 0] = 14;
		WAVES[29, 1] = 15;
		WAVES[29, 2] = 13;
		WAVES[29, 3] = 0;
		WAVES[29, 4] = 0;
		WAVES[30, 0] = 14;
		WAVES[30, 1] = 15;
		WAVES[30, 2] = 0;
		WAVES[30, 3] = 0;
		WAVES[30, 4] = 0;
		WAVES[31, 0] = 13;
		WAVES[31, 1] = 14;
		WAVES[31, 2] = 15;
		WAVES[31, 3] = 16;
		WAVES[31, 4] = 0;
		WAVES[32, 0] = 14;
		WAVES[32, 1] = 15;
		WAVES[32, 2] = 0;
		WAVES[32, 3] = 0;
		WAVES[32, 4] = 0;
		WAVES[33, 0] = 16;
		WAVES[33, 1] = 14;
		WAVES[33, 2] = 17;
		WAVES[33, 3] = 0;
		WAVES[33, 4] = 0;
		WAVES[34, 0] = 16;
		WAVES[34, 1] = 15;
		WAVES[34, 2] = 17;
		WAVES[34, 3] = 0;
		WAVES[34, 4] = 0;
		WAVES[35, 0] = 16;
		WAVES[35, 1] = 17;
		WAVES[35, 2] = 0;
		WAVES[35, 3] = 0;
		WAVES[35, 4] = 0;
		WAVES[36, 0] = 17;
		WAVES[36, 1] = 26;
		WAVES[36, 2] = 0;
		WAVES[36, 3] = 0;
		WAVES[36, 4] = 0;
		WAVES[37, 0] = 15;
		WAVES[37, 1] = 16;
		WAVES[37, 2] = 17;
		WAVES[37, 3] = 26;
		WAVES[37, 4] = 0;
		WAVES[38, 0] = 26;
		WAVES[38, 1] = 16;
		WAVES[38, 2] = 0;
		WAVES[38, 3] = 0;
		WAVES[38, 4] = 0;
		WAVES[39, 0] = 26;
		WAVES[39, 1] = 17;
		WAVES[39, 2] = 0;
		WAVES[39, 3] = 0;
		WAVES[39, 4] = 0;
		WAVES[40, 0] = 17;
		WAVES[40, 1] = 26;
		WAVES[40, 2] = 27;
		WAVES[40, 3] = 0;
		WAVES[40, 4] = 0;
		WAVES[41, 0] = 15;
		WAVES[41, 1] = 16;
		WAVES[41, 2] = 17;
		WAVES[41, 3] = 26;
		WAVES[41, 4] = 27;
		WAVES[42, 0] = 27;
		WAVES[42, 1] = 17;
		WAVES[42, 2] = 0;
		WAVES[42, 3] = 0;
		WAVES[42, 4] = 0;
		WAVES[43, 0] = 27;
		WAVES[43, 1] = 26;
		WAVES[43, 2] = 0;
		WAVES[43, 3] = 0;
		WAVES[43, 4] = 0;		
		
		
		int[] THE_WAVES;
		// Scratch copy of one row, reused for every row.
		THE_WAVES = new int[5];
		
		
		// The counts 44 and 5 are written out here and must match WAVES' dimensions.
		for (int i = 0; i < 44; i++) { 
			
			for (int x = 0; x < 5; x++) {  
				THE_WAVES[x] = WAVES[i, x];
			}
			
			// Thirty swaps of two distinct random slots. Zeros move too, but only the order of the
			// nonzero values reaches the file.
			for (int j = 0; j < 30; j++) { 
				// Fully qualified because System also defines Random; with integers the upper
				// bound is excluded, giving 0 to 4.
				int randomLeft = UnityEngine.Random.Range(0, 5);
				int randomRigth = UnityEngine.Random.Range(0, 5);
				
				// Redraws until the indices differ, so each swap really exchanges two slots.
				while(randomLeft == randomRigth)
					randomRigth = UnityEngine.Random.Range(0, 5);
				
				int t = THE_WAVES[randomLeft];
				int tt = THE_WAVES[randomRigth]; 
				THE_WAVES[randomLeft] = tt;
				THE_WAVES[randomRigth] = t;
			}	
			 
			// Writes the shuffled row back before the next row is copied out.
			for (int x = 0; x < 5; x++) {  
				WAVES[i, x] = THE_WAVES[x];
			} 
		}				
		
		
		
		//*RE-WRITE WAVES*/
		int iii=0;
		string [] outPutWave = new string[44];		// WAVES VAR	44 x 5
		string tempWave = string.Empty;
		
		for (iii = 0; iii < 44; iii++) {  
			for (int iwx = 0; iwx < 5; iwx++) {  
				// Zeros are skipped, so a shuffled row {0,5,0,3,0} builds "5,3,".
				if(WAVES[iii, iwx] != 0)
				tempWave =  tempWave + WAVES[iii, iwx].ToString()+",";  
			} 
			// Drops the trailing comma. Each row has at least two nonzero values; an all-zero row
			// would leave tempWave empty and make Substring throw.
			tempWave = tempWave.Substring(0,tempWave.Length-1);	 
			// The entry starts null, which concatenation treats as empty; row 3 could give
			// arrayWaves[0].WAVES[3], a tab, then = "5,3";.
			outPutWave[iii] =  outPutWave[iii] + "arrayWaves[0].WAVES["+iii+"] \t= \""+tempWave+"\";";
			tempWave = string.Empty;
		} 
		 
		// The relative path resolves against the working directory, the project folder in the
		// editor; WriteAllLines replaces any existing file.
		System.IO.File.WriteAllLines(@"Assets/LEVEL_GENERATE_WAVE.TXT", outPutWave); 
		  /*END RE-WRITE WAVES*/

		
		
		
		//*RE-WRITE ROADS*/
		int ii;
		// Number of lines in each road file.
		const int detalRoadSize = 30; // размытые пути  для обоих  room  (большие карты)
		
		// One file per ii, 0 to 3, each named with its index and overwritten separately.
		for (ii = 0; ii < 4; ii++) {  
			string [] outPutRoad = new string[detalRoadSize];
			for (int ix = 0; ix < detalRoadSize; ix++) {  
				// Range(0, 2) yields only 0 or 1.
				int tempRoad = UnityEngine.Random.Range(0, 2);
				// A line reads like THE_WAVES_PATH[5,2], a tab, then = 1;.
				outPutRoad[ix] =  outPutRoad[ix] + "THE_WAVES_PATH["+ix+","+ii+"] \t= "+tempRoad+";"; 
			}
			System.IO.File.WriteAllLines(@"Assets/LEVEL_GENERATE_ROAD_"+ii.ToString()+".TXT", outPutRoad); 
		}
		 /*END RE-WRITE ROADS*/
		 
	}
	 
	// Update is called once per frame
	void Update () {
	
	}
}
