/*
 * Holds the game's AudioSources on one prefab-backed instance and exposes one static method per
 * sound. Every effect method reads one integer PlayerPrefs key through EncryptManager.decode: any
 * value other than 1 calls Play on its source, while 1 calls Stop, so muting also cuts off a clip
 * that is already playing. Background music checks that key and a second one, and isSoundHomeBG
 * records whether soundBG was started. All static calls go through Instance, so the first call
 * triggers the prefab load.
 */
using UnityEngine;


namespace PriraDor{
	public class SoundManager : MonoBehaviour {
		
		public AudioSource soundBG;
		/// <summary>
		/// True after PlayHomeBG starts soundBG and false after any stop. It keeps PlayHomeBG from
		/// calling Play again, since AudioSource.Play restarts a clip from the beginning.
		/// </summary>
		public bool isSoundHomeBG;
		/// <summary>
		/// Each source in these three lines is used by exactly one static method below, and it must
		/// be assigned on the prefab for that method to work.
		/// </summary>
		public AudioSource soundClickButton, sound1Up, soundPlayerShoot, soundEnemyShoot, soundToSupper, soundJump, soundBigJump;
		public AudioSource enemyDie, enemyFly_Die, brickBreak, coin, bullet_Trigger_Brick, not_Trigger_Brick;
		public AudioSource player_Die, gameOver, itemShow, keoCo, pause, toSmall, trigger_item;
		
		private static SoundManager mInstance;
		public static SoundManager Instance
		{
			get 
			{
				// Loaded lazily: while mInstance is null it is passed by ref to
				// UIUtils.LoadPrefab. Once it is set, every later call returns the same object.
				if (mInstance  == null)
				{	
					UIUtils.LoadPrefab<SoundManager>(ref mInstance, EncryptManager.getInstance().decode("GCQDLwAnKiUXJgEY"));
				}					
				return mInstance;
			}
		}
		
		
		
		public static void PlayHomeBG(){

			// Worked cases: key values (2, 2) or unset (0, 0) start the music, while (1, 2) or (2,
			// 1) stop it. Either key at 1 silences the background track.
			if (PlayerPrefs.GetInt (EncryptManager.getInstance().decode("GCQDLwA8KicDJA==")) == 1 || PlayerPrefs.GetInt (EncryptManager.getInstance().decode("Bj4FKAc8KicDJA==")) == 1) {

					Instance.soundBG.Stop();	
					Instance.isSoundHomeBG = false;

			} else {

				// The flag check stops repeated calls, such as one after each toggle in
				// PopupSetting, from restarting a track that is already playing.
				if(!Instance.isSoundHomeBG){
				
						Instance.soundBG.Play();	
						Instance.isSoundHomeBG = true;
				
				}

			}


		}
		
		/// <summary>
		/// Unlike PlayHomeBG, this stops the track regardless of either key.
		/// </summary>
		public static void StopHomeBG(){
			
			Instance.soundBG.Stop ();
				Instance.isSoundHomeBG = false;
		}
		
		public static void PlayClickButton(){
	
			
			// An unset key reads 0, which is not 1, so effects play by default.
			if(PlayerPrefs.GetInt (EncryptManager.getInstance().decode("GCQDLwA8KicDJA==")) != 1){
			
				Instance.soundClickButton.Play();
			
			}
			else {
				
				// Stop on the muted path also halts a click that started before muting.
				Instance.soundClickButton.Stop();
				
			}
		}

		
		
		public static void Sound1Up(){
			
			if(PlayerPrefs.GetInt (EncryptManager.getInstance().decode("GCQDLwA8KicDJA==")) != 1){
				
				Instance.sound1Up.Play();
				
			}
			else {
				
				Instance.sound1Up.Stop();
				
			}
		}

		public static void PlayerShoot(){
			
			if(PlayerPrefs.GetInt (EncryptManager.getInstance().decode("GCQDLwA8KicDJA==")) != 1){
				
				Instance.soundPlayerShoot.Play();
				
			}
			else {
				
				Instance.soundPlayerShoot.Stop();
				
			}
		}

		
		
		public static void EnemyShoot(){
			
			if(PlayerPrefs.GetInt (EncryptManager.getInstance().decode("GCQDLwA8KicDJA==")) != 1){
				
				Instance.soundEnemyShoot.Play();
				
			}
			else {
				
				Instance.soundEnemyShoot.Stop();
				
			}
		}

		
		
		public static void ToSupper(){
			
			if(PlayerPrefs.GetInt (EncryptManager.getInstance().decode("GCQDLwA8KicDJA==")) != 1){
				
				Instance.soundToSupper.Play();
				
			}
			else {
				
				Instance.soundToSupper.Stop();
				
			}
		}

		
		
		public static void Jump(){
			
			if(PlayerPrefs.GetInt (EncryptManager.getInstance().decode("GCQDLwA8KicDJA==")) != 1){
				
				Instance.soundJump.Play();
				
			}
			else {
				
				Instance.soundJump.Stop();
				
			}
		}

		
		
		public static void BigJump(){
			
			if(PlayerPrefs.GetInt (EncryptManager.getInstance().decode("GCQDLwA8KicDJA==")) != 1){
				
				Instance.soundBigJump.Play();
				
			}
			else {
				
				Instance.soundBigJump.Stop();
				
			}
		}

		
		
		public static void EnemyDie(){
			
			if(PlayerPrefs.GetInt (EncryptManager.getInstance().decode("GCQDLwA8KicDJA==")) != 1){
				
				Instance.enemyDie.Play();
				
				
			}
			else {
				
				Instance.enemyDie.Stop();
				
			}
		}

		
		
		public static void EnemyFly_Die(){
			
			if(PlayerPrefs.GetInt (EncryptManager.getInstance().decode("GCQDLwA8KicDJA==")) != 1){
				
				Instance.enemyFly_Die.Play();
				
			}
			else {
				
				Instance.enemyFly_Die.Stop();
				
			}
		}
		
		public static void Brick_Break(){
			
			if(PlayerPrefs.GetInt (EncryptManager.getInstance().decode("GCQDLwA8KicDJA==")) != 1){
				
				Instance.brickBreak.Play();
				
			}
			else {
				
				Instance.brickBreak.Stop();
				
			}
		}

		
		
		public static void Coin(){
			
			if(PlayerPrefs.GetInt (EncryptManager.getInstance().decode("GCQDLwA8KicDJA==")) != 1){
				
				Instance.coin.Play();
				
			}
			else {
				
				Instance.coin.Stop();
				
			}
		}

		
		
		public static void Bullet_Trigger_Brick(){
			
			if(PlayerPrefs.GetInt (EncryptManager.getInstance().decode("GCQDLwA8KicDJA==")) != 1){
				
				Instance.bullet_Trigger_Brick.Play();
				
			}
			else {
				
				Instance.bullet_Trigger_Brick.Stop();
				
			}
		}

		
		
		public static void Not_Trigger_Brick(){
			
			if(PlayerPrefs.GetInt (EncryptManager.getInstance().decode("GCQDLwA8KicDJA==")) != 1){
				
				Instance.not_Trigger_Brick.Play();
				
			}
			else {
				
				Instance.not_Trigger_Brick.Stop();
				
			}
		}

		
		
		public static void PlayerDie(){
			
			if(PlayerPrefs.GetInt (EncryptManager.getInstance().decode("GCQDLwA8KicDJA==")) != 1){
				
				Instance.player_Die.Play();
				
			}
			else {
				
				Instance.player_Die.Stop();
				
			}
		}

		
		
		public static void GameOver(){
			
			if(PlayerPrefs.GetInt (EncryptManager.getInstance().decode("GCQDLwA8KicDJA==")) != 1){
				
				Instance.gameOver.Play();
				
			}
			else {
				
				Instance.gameOver.Stop();
				
			}
		}

		
		
		public static void ItemShow(){
			
			if(PlayerPrefs.GetInt (EncryptManager.getInstance().decode("GCQDLwA8KicDJA==")) != 1){
				
				Instance.itemShow.Play();
				
			}
			else {
				
				Instance.itemShow.Stop();
				
			}
		}

		
		
		public static void KeoCo(){
			
			if(PlayerPrefs.GetInt (EncryptManager.getInstance().decode("GCQDLwA8KicDJA==")) != 1){
				
				Instance.keoCo.Play();
				
			}
			else {
				
				Instance.keoCo.Stop();
				
			}
		}

		
		
		public static void Pause(){
			
			if(PlayerPrefs.GetInt (EncryptManager.getInstance().decode("GCQDLwA8KicDJA==")) != 1){
				
				Instance.pause.Play();
				
			}
			else {
				
				Instance.pause.Stop();
				
			}
		}

		
		
		public static void ToSmall(){
			
			if(PlayerPrefs.GetInt (EncryptManager.getInstance().decode("GCQDLwA8KicDJA==")) != 1){
				
				Instance.toSmall.Play();
				
			}
			else {
				
				Instance.toSmall.Stop();
				
			}
		}

		
		
		/// <summary>
		/// Follows the same rule as every effect method above; only the AudioSource differs.
		/// </summary>
		public static void Trigger_Item(){
			
			if(PlayerPrefs.GetInt (EncryptManager.getInstance().decode("GCQDLwA8KicDJA==")) != 1){
				
				Instance.trigger_item.Play();
				
			}
			else {
				
				Instance.trigger_item.Stop();
				
			}
		}



}
}
