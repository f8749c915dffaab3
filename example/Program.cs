/*
 * Runs one model file through the client from start to end. It builds a client from the key and
 * secret on the command line, uploads the file, and asks for an RVT translation. It then reads the
 * status, a view token, every element ID with its properties, and a narrowed property query. Each
 * step uses the file ID that the upload returned, and the file is deleted last. Exit code 2 means
 * missing arguments, 1 a BimfaceException and 0 success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvvaRia;
using EvvaRia.Bimface;

namespace Example
{
    /// <summary>
    /// A caller's usual path through the library: upload a model, translate it, view it, read its
    /// elements, delete it.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: Example.exe APPKEY APPSECRET MODELFILE");
                return 2;
            }
            try
            {
                BimfaceClient client = BimfaceClient.GetClient(args[0], args[1]);

                long fileId = client.UploadFileGeneral(args[2]).fileId.Value;
                Console.WriteLine("file id: {0}", fileId);
                Console.WriteLine("translate: {0}", client.TranslateRvtEx(fileId, eRvtTranslateStyle.Real));
                Console.WriteLine("status: {0}", client.GetTranslateStatusEx(fileId));
                Console.WriteLine("view token: {0}", client.GetViewToken(fileId));

                List<string> elementIds = client.GetAllComponentIds(fileId);
                Console.WriteLine("element ids: {0}", string.Join(", ", elementIds));

                List<ComponentProperty> elements = client.GetComponentPropertiesByIds(fileId, elementIds);
                Console.WriteLine("properties:");
                elements.ForEach(Print);

                // Takes the first property group found across the elements and, below, that
                // group's first key; with no groups or no items, First throws
                // InvalidOperationException, which this catch does not take.
                CommonPropertyGroup group = elements.SelectMany(x => x.properties).First();
                string key = group.items.First().key;
                Console.WriteLine("properties narrowed to {0} / {1}:", group.group, key);
                // Asks for the same elements again with only that group and key kept, for
                // comparison with the full listing above.
                client.GetComponentPropertiesByFiter(fileId, elementIds, group.group, new List<string>() { key }).ForEach(Print);

                Console.WriteLine("deleted: {0}", client.DeleteFile(fileId));
                return 0;
            }
            catch (BimfaceException e)
            {
                Console.WriteLine("{0}: {1}", e.Code, e.Message);
                return 1;
            }
        }

        static void Print(ComponentProperty element)
        {
            Console.WriteLine("  {0} {1}", element.elementId, element.name);
            foreach (CommonPropertyGroup group in element.properties)
                foreach (CommonProperty item in group.items)
                    Console.WriteLine("    {0} / {1} = {2} {3}", group.group, item.key, item.value, item.unit);
        }
    }
}
