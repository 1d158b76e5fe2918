/*
 * Handles the pause menu's buttons. Resume clears MainScene's click block, shows the move buttons
 * again and sets time back to normal speed. Restart, new game and home clear the power-up flags in
 * the static GameContex and load a scene whose name is decoded at call time. Restart puts coins
 * and score back to the values MainScene stored when the level began, while new game resets lives,
 * level and totals.
 */
using UnityEngine;

public class PopupPause : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {

    }
    #region button
    public void ButtonResume()
    {
        MainScene.Instance.isStopClick = false;

        MainScene.Instance.moveButton_Parent.SetActive(true);
        PriraDor.SoundManager.PlayClickButton();
        this.gameObject.SetActive(false);
        Time.timeScale = 1;
    }
    public void ButtonRestart()
    {
        PriraDor.SoundManager.PlayClickButton();
        // Coins and score go back to their level-start values, so any gained during the abandoned
        // attempt are dropped, and lives stay as they are.
        GameContex.numCoin = MainScene.Instance.numCoinStartLV;
        GameContex.numScore = MainScene.Instance.numScoreStartLV;
        GameContex.isSupperMario = false;
        GameContex.isShooting = false;
        GameContex.isShield = false;
        Application.LoadLevel(EncryptManager.getInstance().decode("BiofLw=="));
    }
    public void ButtonNewGame()
    {
        PriraDor.SoundManager.PlayClickButton();
        GameContex.numLifes = 6;
        GameContex.curLevel = 1;
        // nextLevel is kept one ahead of curLevel, here 1 and 2.
        GameContex.nextLevel = 2;
        GameContex.numScore = 0;
        GameContex.numCoin = 0;
        GameContex.isSupperMario = false;
        GameContex.isShooting = false;
        GameContex.isShield = false;
        Application.LoadLevel(EncryptManager.getInstance().decode("BiofLw=="));
    }
    public void ButtonHome()
    {
        PriraDor.SoundManager.PlayClickButton();
        GameContex.isSupperMario = false;
        GameContex.isShooting = false;
        GameContex.isShield = false;
        Application.LoadLevel(EncryptManager.getInstance().decode("GS4XJR0="));
    }
    #endregion
}
