// Stand-in for the app runtime server: the host program that the Modeler's Zenranix.M2EE runner
// starts as the server process (java ... -jar <install>/runtime/launcher/runtimelauncher.jar in the
// project's deployment folder) and that cannot be had here. It runs no application: it answers
// the admin calls of Zenranix.M2EE.M2EEClient on the admin port (M2EE_ADMIN_PORT, password
// M2EE_ADMIN_PASS), keeps the log lines that the console shows, and on "start" opens the runtime
// port (-Dorg.osgi.service.http.port, or the port sent by update_appcontainer_configuration) with
// a placeholder page at / and the microflow debugger protocol of
// src/MicroFlows/Debugger/DebuggerClient.cs at /debugger/. Both ports listen on 127.0.0.1 only,
// whatever listen addresses are asked for.
import com.sun.net.httpserver.HttpExchange;
import com.sun.net.httpserver.HttpServer;

import java.io.ByteArrayOutputStream;
import java.io.IOException;
import java.io.InputStream;
import java.io.OutputStream;
import java.io.PrintWriter;
import java.io.StringWriter;
import java.net.InetAddress;
import java.net.InetSocketAddress;
import java.nio.charset.StandardCharsets;
import java.nio.file.Files;
import java.nio.file.Path;
import java.nio.file.Paths;
import java.util.ArrayList;
import java.util.Base64;
import java.util.Collections;
import java.util.LinkedHashMap;
import java.util.List;
import java.util.Map;
import java.util.concurrent.Executors;

public class RuntimeServer {
    private static final List<String> LEVELS = List.of("TRACE", "DEBUG", "INFO", "WARNING", "ERROR", "CRITICAL");

    private final String adminPassword;
    private final List<Map<String, Object>> log = new ArrayList<>();
    private final Map<String, Object> configuration = new LinkedHashMap<>();
    private final Debugger debugger = new Debugger(this);
    private HttpServer runtimeServer;
    private int runtimePort;
    private String basePath;
    private String runtimeVersion = "";
    private String projectId = "";

    private RuntimeServer(String adminPassword, int runtimePort, String basePath) {
        this.adminPassword = adminPassword;
        this.runtimePort = runtimePort;
        this.basePath = basePath;
    }

    public static void main(String[] args) throws IOException {
        int adminPort = Integer.parseInt(System.getenv("M2EE_ADMIN_PORT"));
        String password = System.getenv("M2EE_ADMIN_PASS");
        RuntimeServer server = new RuntimeServer(password == null ? "" : password,
                Integer.getInteger("org.osgi.service.http.port", 8080), System.getProperty("user.dir"));

        HttpServer admin = HttpServer.create(new InetSocketAddress(InetAddress.getLoopbackAddress(), adminPort), 0);
        admin.createContext("/", server::handleAdmin);
        admin.setExecutor(Executors.newCachedThreadPool());
        admin.start();
        server.log("INFO", "M2EE", "Admin port listening on 127.0.0.1:" + adminPort);
    }

    synchronized void log(String level, String node, String message) {
        Map<String, Object> line = new LinkedHashMap<>();
        line.put("timestamp", System.currentTimeMillis());
        line.put("level", level);
        line.put("node", node);
        line.put("message", message);
        log.add(line);
        System.out.println(level + " - " + node + ": " + message);
        System.out.flush();
    }

    private synchronized Map<String, Object> logMessages(String level, int from) {
        int minimum = LEVELS.indexOf(level.toUpperCase());
        List<Object> messages = new ArrayList<>();
        for (int i = Math.max(0, from); i < log.size(); i++)
            if (LEVELS.indexOf(log.get(i).get("level")) >= minimum)
                messages.add(log.get(i));
        Map<String, Object> feedback = new LinkedHashMap<>();
        feedback.put("messages", messages);
        feedback.put("next", log.size());
        return feedback;
    }

    String runtimeVersion() { return runtimeVersion; }

    String projectId() { return projectId; }

    private void handleAdmin(HttpExchange exchange) throws IOException {
        if (!checkPassword(exchange, "X-M2EE-Authentication", adminPassword)) {
            reply(exchange, 401, Map.of("result", 1, "message", "Access denied"));
            return;
        }
        Map<String, Object> reply = new LinkedHashMap<>();
        String action = "";
        try {
            @SuppressWarnings("unchecked")
            Map<String, Object> request = (Map<String, Object>) Json.parse(readBody(exchange));
            action = String.valueOf(request.get("action"));
            @SuppressWarnings("unchecked")
            Map<String, Object> params = request.get("params") instanceof Map
                    ? (Map<String, Object>) request.get("params") : Collections.emptyMap();
            reply.put("result", 0);
            reply.put("feedback", admin(action, params));
        } catch (Exception e) {
            reply.clear();
            reply.put("result", 1);
            reply.put("message", e.getMessage());
            reply.put("cause", e.getCause() == null ? null : e.getCause().toString());
            StringWriter trace = new StringWriter();
            e.printStackTrace(new PrintWriter(trace));
            reply.put("stacktrace", trace.toString());
            log("ERROR", "M2EE", "Request '" + action + "' failed: " + e.getMessage());
        }
        reply(exchange, 200, reply);
        if (action.equals("shutdown") && reply.get("result").equals(0))
            new Thread(() -> {
                if (runtimeServer != null)
                    runtimeServer.stop(0);
                System.exit(0);
            }).start();
    }

    private Map<String, Object> admin(String action, Map<String, Object> params) throws IOException {
        Map<String, Object> feedback = new LinkedHashMap<>();
        switch (action) {
            case "echo":
                feedback.put("echo", params.get("echo"));
                break;
            case "update_appcontainer_configuration":
                runtimePort = ((Number) params.get("runtime_port")).intValue();
                break;
            case "update_configuration":
                configuration.putAll(params);
                if (params.get("BasePath") != null)
                    basePath = (String) params.get("BasePath");
                log("INFO", "M2EE", "Configuration updated (" + params.size() + " settings)");
                break;
            case "start":
                start();
                break;
            case "execute_ddl_commands":
                log("INFO", "ConnectionBus", "The database is in sync with the model; there are no DDL commands to execute.");
                break;
            case "get_log_messages":
                return logMessages(String.valueOf(params.get("level")), ((Number) params.get("from")).intValue());
            case "reload_model":
                readMetadata();
                log("INFO", "Core", "Model reloaded");
                break;
            case "enable_debugger":
                debugger.enable((String) params.get("password"));
                log("INFO", "Debugger", "Debugger enabled");
                break;
            case "shutdown":
                log("INFO", "Core", "Shutting down");
                break;
            default:
                throw new IllegalArgumentException("Unknown action: " + action);
        }
        return feedback;
    }

    private void start() throws IOException {
        if (runtimeServer != null)
            throw new IllegalStateException("The application has already been started.");
        log("INFO", "Core", "Starting application from " + basePath);
        readMetadata();
        runtimeServer = HttpServer.create(new InetSocketAddress(InetAddress.getLoopbackAddress(), runtimePort), 0);
        runtimeServer.createContext("/debugger/", debugger::handle);
        runtimeServer.createContext("/", exchange -> {
            byte[] page = ("<html><body><p>Runtime stand-in for project " + projectId
                    + ": no application runs here.</p></body></html>").getBytes(StandardCharsets.UTF_8);
            exchange.getResponseHeaders().set("Content-Type", "text/html; charset=utf-8");
            exchange.sendResponseHeaders(200, page.length);
            try (OutputStream out = exchange.getResponseBody()) {
                out.write(page);
            }
        });
        runtimeServer.setExecutor(Executors.newCachedThreadPool());
        runtimeServer.start();
        log("INFO", "Core", "Application started; runtime port listening on 127.0.0.1:" + runtimePort);
    }

    /** Reads the runtime version and project id that the deployment wrote to model/metadata.json. */
    @SuppressWarnings("unchecked")
    private void readMetadata() throws IOException {
        Path metadata = Paths.get(basePath, "model", "metadata.json");
        if (!Files.exists(metadata)) {
            log("WARNING", "Core", "No model metadata at " + metadata);
            return;
        }
        Map<String, Object> values = (Map<String, Object>) Json.parse(new String(Files.readAllBytes(metadata), StandardCharsets.UTF_8));
        runtimeVersion = String.valueOf(values.get("RuntimeVersion"));
        projectId = String.valueOf(values.get("ProjectID"));
    }

    static boolean checkPassword(HttpExchange exchange, String header, String password) {
        String expected = Base64.getEncoder().encodeToString(password.getBytes(StandardCharsets.UTF_8));
        return expected.equals(exchange.getRequestHeaders().getFirst(header));
    }

    static String readBody(HttpExchange exchange) throws IOException {
        try (InputStream in = exchange.getRequestBody()) {
            ByteArrayOutputStream body = new ByteArrayOutputStream();
            in.transferTo(body);
            return body.toString(StandardCharsets.UTF_8);
        }
    }

    static void reply(HttpExchange exchange, int code, Object json) throws IOException {
        byte[] body = Json.write(json).getBytes(StandardCharsets.UTF_8);
        exchange.getResponseHeaders().set("Content-Type", "application/json; charset=utf-8");
        exchange.sendResponseHeaders(code, body.length);
        try (OutputStream out = exchange.getResponseBody()) {
            out.write(body);
        }
    }
}
