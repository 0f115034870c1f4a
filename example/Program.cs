// The start: builds the scene and runs the frames, one frame a line of key names on standard
// input. Run it from the root, where Entities/ and Scripts/ are.
Scene.Build();
UnityEngine.Application.Run(System.Console.In);
