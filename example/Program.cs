// Builds the scene and plays the commands typed on standard input, one a line.
Scene scene = new Scene();
System.Console.WriteLine(scene.Screen());
string line;
while ((line = System.Console.ReadLine()) != null)
{
    System.Console.WriteLine(scene.Run(line));
}
