/*
 * Moves a floating object along straight corridors at a speed that rises with elapsed time,
 * turning 90 degrees at curve pieces and hiding itself at an end piece. In Update, while the game
 * state is 2 or 4 and the renderer is on, it moves along the current heading by
 * GetTickGhostMoveLen, applies any turn queued on the previous frame, then raycasts ahead to queue
 * the next turn or hide. Ghost_Reset restores the start pose, clears heading and turn state, and
 * re-enables the renderer and collider.
 */
using UnityEngine;

[System.Serializable]
public class Ghost_Proc : MonoBehaviour {

	private GameObject mainCamera;
	private float ghostProgressTime;
	/// <summary>
	/// Heading code: 0 = +z, 1 = -z, 2 = -x, 3 = +x; the move, turn and raycast switches all depend
	/// on this mapping.
	/// </summary>
	private int ghostDirState;
	private float HighLowY;
	private float HighLowOffset = 0.03f;
	private RaycastHit nextHit;
	/// <summary>
	/// 0 = no turn pending, 1 = yaw -90 pending, 2 = yaw +90 pending; set by the raycast step and
	/// used on the next frame.
	/// </summary>
	private int turn_State;
	/// <summary>
	/// Coordinate on the travel axis, truncated to int, where the object is placed 6 units before
	/// the hit curve surface.
	/// </summary>
	private int turn_Coordi;


	public virtual void Start(){
		mainCamera = GameObject.Find("Main Camera");

		ghostDirState = 0;
		ghostProgressTime=0;

		turn_State = 0;
		turn_Coordi = 0;
	}

	public virtual void Ghost_Reset(){

		renderer.enabled = true;
		collider.enabled = true;

		transform.position = new Vector3(0, 0, 0);
		transform.eulerAngles = new Vector3(270, 180, 0);
		ghostProgressTime = 0;

		ghostDirState = 0;

		turn_State = 0;
		turn_Coordi = 0; 


		
	}

	public virtual void Update(){
		float dTime = Time.deltaTime; 
		float tempMoveLen=0; float t_Degree = 0; float yPos=0;
		if((GameValueModify.GamePlayState == 4 || GameValueModify.GamePlayState == 2) && renderer.enabled ){
			ghostProgressTime += dTime;
			// Update always uses speed profile 0.
			tempMoveLen = GetTickGhostMoveLen(0, dTime);


			if(turn_State == 0){ 
				switch(ghostDirState){
				case 0:
				{
					float tempZ = transform.position.z + tempMoveLen; 
					Vector3 tempPosition = transform.position; 
					tempPosition.z = tempZ; 
					transform.position = tempPosition;
					break;
				}
				case 1:
				{
					float tempZ = transform.position.z - tempMoveLen;
					Vector3 tempPosition = transform.position;
					tempPosition.z = tempZ; 
					transform.position = tempPosition;
					break;
				}
				case 2:
				{
					float tempX = transform.position.x - tempMoveLen;
					Vector3 tempPosition = transform.position;
					tempPosition.x = tempX; 
					transform.position = tempPosition;
					break;
				}
				case 3:
				{
					float tempX = transform.position.x + tempMoveLen;
					Vector3 tempPosition = transform.position;
					tempPosition.x = tempX; 
					transform.position = tempPosition;
					break;
				}


				}

			}else if(turn_State == 1){ 

				t_Degree = transform.eulerAngles.y - 90; 
				if(t_Degree <= -360) t_Degree += 360;
				
				transform.eulerAngles = new Vector3(270, t_Degree, 0); 
				switch(ghostDirState){
				case 0:
					ghostDirState = 2;
					break;
				case 1:
					ghostDirState = 3;
					break;
				case 2:
					ghostDirState = 1;
					break;
				case 3:
					ghostDirState = 0;
					break;
				}
				
				// Cleared so each queued turn is applied exactly once; the next frame moves along
				// the new heading.
				turn_State = 0; 
			}else if(turn_State == 2){
				t_Degree = transform.eulerAngles.y + 90;
				if(t_Degree >= 360) t_Degree -= 360;
				transform.eulerAngles = new Vector3(270, t_Degree, 0);
				
				switch(ghostDirState){
				case 0:
					ghostDirState = 3;
					break;
				case 1:
					ghostDirState = 2;
					break;
				case 2:
					ghostDirState = 0;
					break;
				case 3:
					ghostDirState = 1;
					break;
				}
				
				turn_State = 0;
			}
			
			Vector3 raycastDir = new Vector3(); 
			int layer_mask = 1 << LayerMask.NameToLayer("Default");
			
			
			switch(ghostDirState){ 
			case 0:
				raycastDir = Vector3.forward;
				break;
			case 1:
				raycastDir = Vector3.back;
				break;
			case 2:
				raycastDir = Vector3.left;
				break;
			case 3:
				raycastDir = Vector3.right;
				break;
			}




			Vector3 tempPos;
			// Only Default-layer colliders within 70 units ahead are seen; with no hit, nothing is
			// queued.
			if(Physics.Raycast(transform.position, raycastDir, out nextHit, 70, layer_mask)){ 
				float dist = nextHit.distance;
				


				if(nextHit.collider.gameObject.name.IndexOf("hallway_c") >= 0){ 
					string t_name = nextHit.collider.gameObject.transform.parent.name;
					

					switch(ghostDirState){ 
					case 0:
						// Example: z = 100 and dist = 20 give turn_Coordi = 114, which is 6 units
						// before the hit.
						turn_Coordi = (int) (transform.position.z + (dist - 6));
						break;
					case 1:
						turn_Coordi = (int) (transform.position.z - (dist - 6));
						break;
					case 2:
						turn_Coordi = (int) (transform.position.x - (dist - 6));
						break;
					case 3:
						turn_Coordi = (int) (transform.position.x + (dist - 6));
						break;
					}


					// Once within 6 units, dist - 6 is negative, so the snap pulls the object
					// back. Example: z = 100 and dist = 4 give z = 98. A queued turn blocks
					// another snap until it is applied.
					if(dist < 6 && turn_State == 0){ 

						if(t_name.IndexOf("hallway"+GameValueModify.ThemaSelectState+" Curve0") >= 0){ 
							turn_State = 1;
						}else if(t_name.IndexOf("hallway"+GameValueModify.ThemaSelectState+" Curve1") >= 0){
							turn_State = 2;
						
						}else if(t_name.IndexOf("hallway"+GameValueModify.ThemaSelectState+" Curve2") >= 0 || t_name.IndexOf("hallway"+GameValueModify.ThemaSelectState+" Curve3") >= 0){
							// Curve2 and Curve3 pieces pick either turn with equal chance, because
							// the int Range(0,2) returns 0 or 1.
							int t = Random.Range(0,2);
							if(t == 0){
								turn_State = 1;
							}else if(t == 1){
								turn_State = 2;
							}else print ("Ghost Course Random Error"); 
						}

						switch(ghostDirState){ 
						case 0:
						case 1:
							tempPos = transform.position;
							tempPos.z = turn_Coordi; 
							transform.position = tempPos;
							break;
						case 2:
						case 3:
							tempPos = transform.position;
							tempPos.x = turn_Coordi; 
							transform.position = tempPos;
							break;
						}
					}

				}
				else if(nextHit.collider.gameObject.name.IndexOf("ending") >= 0){ 

					if(dist < 6){
						// With the renderer off, the guard in Update stops all movement until
						// Ghost_Reset.
						renderer.enabled = false;
						collider.enabled = false;
					}

				}


			}


			

			// HighLowY steps by 0.03. After 17 steps it is 0.51, past the ±0.5 bound, so the sign
			// flips and the bob reverses.
			if(HighLowY > 0.5f || HighLowY < -0.5f){
				HighLowOffset = - HighLowOffset;
			}
			HighLowY += HighLowOffset;


			// The step is per frame and does not scale with deltaTime, so bob speed depends on
			// frame rate.
			yPos = transform.position.y + (HighLowOffset); 
			tempPos = transform.position; 
			tempPos.y = yPos; 
			transform.position = tempPos;

		}
	}


	
	public virtual float GetTickGhostMoveLen(int GhostType, float dTime){
		float tempLen = 0;
		float maxSpeed = 0;
		float tempSum = 0;
		float baseSpeed = 0;
		switch(GhostType){
		case 0: 
			// Profile 0 speed is 45 + 1.2 × elapsed seconds, capped at 100, which is reached after
			// about 45.8 seconds.
			tempSum = ghostProgressTime*1.1f + ghostProgressTime/10; 
			baseSpeed = 45; 
			maxSpeed = 100; 



			break;
		case 1: 
			tempSum = ghostProgressTime*0.8f + ghostProgressTime/5; 
			baseSpeed = 40; 
			maxSpeed = 80; 
			break;
		case 2: 
			tempSum = ghostProgressTime*0.6f + ghostProgressTime/3; 
			baseSpeed = 40; 
			maxSpeed = 110; 
			break;
		case 3: 
			tempSum = ghostProgressTime*0.8f + ghostProgressTime/4; 
			baseSpeed = 55; 
			maxSpeed = 90; 
			break;
		}
		

		tempSum = tempSum + baseSpeed;
		if(tempSum > maxSpeed) tempSum = maxSpeed;
		
		// Example: at 10 seconds, speed is 57, so a 0.02 s frame moves 1.14 units. An unknown
		// GhostType leaves all values at 0, so it returns 0.
		tempLen = tempSum * dTime;


		return tempLen;
	}
}
