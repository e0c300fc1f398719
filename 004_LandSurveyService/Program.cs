/*
 * A console host that opens a WCF ServiceHost for LandSurveyService, with endpoints from the
 * application configuration, keeps it running until Enter is pressed, then disposes it to close
 * it.
 */
using System;
using System.ServiceModel;

namespace LandSurveyService
{
    class Program
    {
        static void Main(string[] args)
        {
            using (ServiceHost host = new ServiceHost(typeof(LandSurveyService)))
            {
                host.Open();
                Console.WriteLine("LandSurveyService listening at " + host.BaseAddresses[0]);
                Console.WriteLine("Press <Enter> to stop the service.");
                Console.ReadLine();
            }
        }
    }
}
