using System;

//The GameModel
public class GameModel {
	//Single instance
	private static GameModel model;
	//UI_Model
	public UI_Model ui_model;
    public Guide guide;
    public GameModel() {
    }

    /// <summary>
    /// The instance is created and initialised on the first call, and every later call returns the
    /// same instance.
    /// </summary>
    public static GameModel getInstance() {
		//Creation and initialization of instance
		if (model == null) {
			model = new GameModel();
            model.init();
        }
		return model;
	}
	//Initialize function
	private void init() {

        try{
        ui_model = new UI_Model();
        guide = new Guide();
        // After this, guideArray holds the four step lists, so Task 1 to 4 can index it.
        guide.OnGuideArray();
        }catch(Exception){

        }
	}
}
