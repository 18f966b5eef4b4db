using System;

/* BackgroundsFactory - makes the backgrounds of a game mode (or menu) from their types, back to front. */
public class BackgroundsFactory {
	private Type[] _backgroundTypes;

	public BackgroundsFactory(params Type[] backgroundTypes) {
		_backgroundTypes = backgroundTypes ?? new Type[0];
	}

	public AbstractBackground[] CreateBackgrounds(ZoomableCamera zoomableCamera, DataModelFloat cameraOffsetModel) {
		AbstractBackground[] backgrounds = new AbstractBackground[_backgroundTypes.Length];

		for(int i = 0; i < _backgroundTypes.Length; i++) {
			AbstractBackground background = (AbstractBackground)Activator.CreateInstance(_backgroundTypes[i], zoomableCamera);
			background.cameraOffsetModel = cameraOffsetModel;
			backgrounds[i] = background;
		}

		return backgrounds;
	}
}
