// Stands in for the outside Java helper utlF16Pb.jar that TdsAutomation.ProcessForm16PartBFile
// starts (java -jar) on a Form 16 Part B zip downloaded from TRACES, written from that caller:
//   utlF16Pb <log file> "<zip>" <TAN> "<output folder>" ABC "<subject>" <serial>   (certificate picked)
//   utlF16Pb <log file> "<zip>" <TAN> "<output folder>"                            (none picked)
// Its arguments are those of utl.smart (Program.cs beside this file), the TAN being the zip's
// password: it hands them on to that program, run with mono from the folder of this jar, which
// unpacks the zip into the folder and signs each PDF with the certificate of that serial.
import java.io.File;
import java.util.ArrayList;
import java.util.Arrays;
import java.util.List;

public class UtlF16Pb {
    public static void main(String[] args) throws Exception {
        File jar = new File(UtlF16Pb.class.getProtectionDomain().getCodeSource().getLocation().toURI());
        List<String> command = new ArrayList<>(Arrays.asList("mono", new File(jar.getParentFile(), "utl.smart").getPath()));
        command.addAll(Arrays.asList(args));
        System.exit(new ProcessBuilder(command).inheritIO().start().waitFor());
    }
}
