// Stand-in for the container manager program (ContainerManager.exe): prints the containers of the
// container set given with -source, through the replacement library's set reader, and ends.
using System;
using torneTec.SystemDesk.ContainerManager.ContainerApi.Internal;
using torneTec.SystemDesk.ContainerManager.ContainerApi.Messages;

namespace ContainerManagerProgram
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var index = Array.IndexOf(args, "-source");
            if (index < 0 || index + 1 >= args.Length)
            {
                Console.WriteLine("ContainerManager: no container set given (-source).");
                return 0;
            }

            var path = args[index + 1];
            var containerSet = ContainerFiles.LoadContainerSet(path);
            if (containerSet == null)
            {
                foreach (var message in MessagePool.RootMessageContext.Children)
                {
                    Console.WriteLine("ContainerManager: " + message.TlMessageText);
                }

                return 1;
            }

            Console.WriteLine("ContainerManager: container set {0}, {1} container(s).", path, containerSet.Containers.Count);
            foreach (var container in containerSet.Containers)
            {
                Console.WriteLine("  {0}  {1}  {2}", container.ShortName, container.AutosarPath, container.CatalogFile);
            }

            return 0;
        }
    }
}
